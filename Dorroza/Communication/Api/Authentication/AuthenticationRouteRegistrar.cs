/*
 * Maps the sign-in route, a POST to "authentication" that needs no prior sign-in and no
 * permission. The authentication service is resolved once here and captured by the handler. Each
 * request is checked by AuthenticationValidator and then passed to the service. A null result is
 * answered with 401 and no body; otherwise the token result is returned with 200.
 */
using Dorroza.Api.Authentication;
using Dorroza.Communication.Api.Routing;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace Dorroza.Communication.Api.Authentication
{
    internal class AuthenticationRouteRegistrar : IRouteRegistrar
    {
        private readonly IServiceProvider _serviceProvider;

        public AuthenticationRouteRegistrar(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public void Register(IRouteMapper mapper)
        {
            var authenticationService = _serviceProvider.GetRequiredService<IAuthenticationService>();

            // The cast requires the mapper passed in to also implement IRouteMapperInternal. Only
            // that interface accepts requiresAuth false and a null permission, which this route
            // needs because callers have no token yet.
            var routeMapper = (IRouteMapperInternal)mapper;
            routeMapper.MapPost<AuthenticationInfo>(
                route: "authentication",
                requiresAuth: false,
                permission: null,
                validator: new AuthenticationValidator(),
                handlerAsync: async (request, application, cancellationToken) =>
                {

                    var result = authenticationService.Authenticate(request);

                    if (result == null)
                    {
                        return new Response(System.Net.HttpStatusCode.Unauthorized, null);
                    }
                    return await System.Threading.Tasks.Task.FromResult(new Response(System.Net.HttpStatusCode.OK, result));
                });
        }
    }
}
