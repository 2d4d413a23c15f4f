/*
 * Registers the API communication services with dependency injection, mapping each interface to
 * one implementation as a singleton, and returns the same collection for chaining. Because these
 * are singletons, ApiCommunication and LocalHostOnlyListeningFixer receive the same listener
 * instance.
 */
using Dorroza.Communication.Api.Authentication;
using Dorroza.Communication.Api.Authorization;
using Dorroza.Communication.Api.Http;
using Dorroza.Communication.Api.Listening;
using Dorroza.Communication.Api.Routing;
using Dorroza.Security.Principal;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Communication.Api;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddApiCommunication(this IServiceCollection services)
    {
        services.AddSingleton<IApiCommunication, ApiCommunication>();
        // The single shared listener lets the fixer check the status of the listener that
        // ApiCommunication starts and stops.
        services.AddSingleton<IListener, Listener>();
        services.AddSingleton<IHttpListenerFactory, HttpListenerFactory>();
        services.AddSingleton<ILocalHostOnlyListeningFixer, LocalHostOnlyListeningFixer>();
        services.AddSingleton<IRouter, Router>();
        services.AddSingleton<IRequestProcessor, RequestProcessor>();
        services.AddSingleton<IRouteMap, RouteMap>();
        services.AddSingleton<IRouteMapper, RouteMapper>();
        services.AddSingleton<IAuthenticationService, AuthenticationService>();
        services.AddSingleton<IRouteRegistrar, AuthenticationRouteRegistrar>();
        services.AddSingleton<ITokenGenerator, TokenGenerator>();
        services.AddSingleton<IAuthorizer, Authorizer>();
        services.AddSingleton<IWindowsIdentityStatics, WindowsIdentityStatics>();
        return services;
    }
}
