/*
 * Defines how route registrars map POST and PATCH handlers. The public IRouteMapper overloads
 * require a permission. IRouteMapperInternal adds overloads that also take a requiresAuth flag and
 * allow a null permission, so code in this assembly can map routes open to unauthenticated
 * callers, as the authentication route does. Each verb has three shapes: a typed request with a
 * validator, the same plus route parameters, and route parameters alone with no request type or
 * validator.
 */
using Dorroza.Api.Validation;
using Dorroza.Integrations.Site;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Communication.Api.Routing
{
    public interface IRouteMapper
    {
        /// <summary>
        /// The handler receives the typed request, a nullable Guid and a cancellation token; the
        /// authentication handler names the Guid application.
        /// </summary>
        void MapPost<TRequest>(string route, ServicePermission permission, IValidator validator, Func<TRequest, Guid?, CancellationToken, Task<Response>> handlerAsync);
        void MapPost<TRequest>(string route, ServicePermission permission, IValidator validator, Func<TRequest, Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync);
        /// <summary>
        /// With no type parameter there is no typed request and no validator; only route parameters
        /// reach the handler.
        /// </summary>
        void MapPost(string route, ServicePermission permission, Func<Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync);
        void MapPatch<TRequest>(string route, ServicePermission permission, IValidator validator, Func<TRequest, Guid?, CancellationToken, Task<Response>> handlerAsync);
        void MapPatch<TRequest>(string route, ServicePermission permission, IValidator validator, Func<TRequest, Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync);
        void MapPatch(string route, ServicePermission permission, Func<Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync);
    }

    internal interface IRouteMapperInternal : IRouteMapper
    {
        /// <summary>
        /// Passing requiresAuth false with a null permission maps a route that callers can reach
        /// before signing in.
        /// </summary>
        void MapPost<TRequest>(string route, bool requiresAuth, ServicePermission? permission, IValidator validator, Func<TRequest, Guid?, CancellationToken, Task<Response>> handlerAsync);
        void MapPost<TRequest>(string route, bool requiresAuth, ServicePermission? permission, IValidator validator, Func<TRequest, Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync);
        void MapPost(string route, bool requiresAuth, ServicePermission? permission, Func<Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync);
        void MapPatch<TRequest>(string route, bool requiresAuth, ServicePermission? permission, IValidator validator, Func<TRequest, Guid?, CancellationToken, Task<Response>> handlerAsync);
        void MapPatch<TRequest>(string route, bool requiresAuth, ServicePermission? permission, IValidator validator, Func<TRequest, Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync);
        void MapPatch(string route, bool requiresAuth, ServicePermission? permission, Func<Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync);

    }
}
