/*
 * Stores routes by path template and HTTP verb, each with an authentication flag, an optional
 * permission, an optional validator and a handler, and looks them up as requests arrive. Handler
 * overloads differ in whether they receive a typed request, route parameters, or both. Every
 * handler also gets a nullable Guid and a cancellation token. Parameter values are pulled from the
 * actual path by matching it against its template.
 */
using Dorroza.Api.Validation;
using Dorroza.Integrations.Site;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Communication.Api.Routing
{
    internal interface IRouteMap
    {
        void Add<TRequest>(string route, bool requiresAuth, ServicePermission? permission, HttpMethod verb, IValidator validator, Func<TRequest, Guid?, CancellationToken, Task<Response>> handlerAsync);
        void Add<TRequest>(string route, bool requiresAuth, ServicePermission? permission, HttpMethod verb, IValidator validator, Func<TRequest, Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync);
        void Add(string route, bool requiresAuth, ServicePermission? permission, HttpMethod verb, Func<Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync);
        IReadOnlyDictionary<string, string> ExtractParameters(string routeTemplate, string actualRoute);
        RouteInfo Get(string route, HttpMethod verb);
        IEnumerable<string> GetPrefixes();
    }
}
