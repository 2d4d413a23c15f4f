using System.Net.Http;
using Dorroza.Api.Validation;
using Dorroza.Integrations.Site;

namespace Dorroza.Communication.Api.Routing
{
	/// <summary>
	/// Provides a route mapper for the api.
	/// </summary>
	internal class RouteMapper : IRouteMapperInternal
	{
		/// <summary>
		/// All mappings go through this map, which throws on a duplicate route and verb.
		/// </summary>
		private readonly IRouteMap _routeMap;

		/// <summary>
		/// Initializes a new instance of the <see cref="RouteMapper"/> class.
		/// </summary>
		public RouteMapper(
			IRouteMap routeMap
		)
		{
			_routeMap = routeMap;
		}

		/// <summary>
		/// Maps a POST route (auth required) to a handler with the provided type based on the HTTP "Authorization: Bearer {TOKEN}" header.
		/// </summary>
		/// <typeparam name="TRequest">The type of request being received at the route.</typeparam>
		/// <param name="route">The route to authorize against.</param>
		/// <param name="permission">The permission required to access the route.</param>
		/// <param name="validator">The validator to utilize for validating the request.</param>
		/// <param name="handlerAsync">The handler for the route.</param>
		/// <remarks>
		/// This method will return an unauthorized response if the request "Authorization" header is invalid or does not contain the provided permission.
		/// </remarks>
		public void MapPost<TRequest>(
			string route,
			ServicePermission permission,
			IValidator validator,
			Func<TRequest, Guid?, CancellationToken, Task<Response>> handlerAsync
		)
		{
			// Uses POST with authorization forced on, so permission must be set.
			Map(route, true, permission, HttpMethod.Post, validator, handlerAsync);
		}

		/// <summary>
		/// Maps a POST route (auth required) to a handler with the provided type based on the HTTP "Authorization: Bearer {TOKEN}" header.
		/// </summary>
		/// <typeparam name="TRequest">The type of request being received at the route.</typeparam>
		/// <param name="route">The route to authorize against.</param>
		/// <param name="permission">The permission required to access the route.</param>
		/// <param name="validator">The validator to utilize for validating the request.</param>
		/// <param name="handlerAsync">The handler for the route.</param>
		/// <remarks>
		/// This method will return an unauthorized response if the request "Authorization" header is invalid or does not contain the provided permission.
		/// </remarks>
		public void MapPost<TRequest>(
			string route,
			ServicePermission permission,
			IValidator validator,
			Func<TRequest, Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync
		)
		{
			// Same as the POST overload above, but the handler also receives the extracted route
			// parameters.
			Map(route, true, permission, HttpMethod.Post, validator, handlerAsync);
		}

		/// <summary>
		/// Maps a POST route to a handler with the provided type based on the HTTP "Authorization: Bearer {TOKEN}" header.
		/// </summary>
		/// <typeparam name="TRequest">The type of request being received at the route.</typeparam>
		/// <param name="route">The route to authorize against.</param>
		/// <param name="requiresAuth">Indicates if this route requires a valid authorization.</param>
		/// <param name="permission">The permission required to access the route.</param>
		/// <param name="validator">The validator to utilize for validating the request.</param>
		/// <param name="handlerAsync">The handler for the route.</param>
		/// <remarks>
		/// This method will return an unauthorized response if the request "Authorization" header is invalid or does not contain the provided permission.
		/// </remarks>
		public void MapPost<TRequest>(
			string route,
			bool requiresAuth,
			ServicePermission? permission,
			IValidator validator,
			Func<TRequest, Guid?, CancellationToken, Task<Response>> handlerAsync
		)
		{
			// requiresAuth and permission are passed through unchanged. A null permission is
			// allowed here.
			Map(route, requiresAuth, permission, HttpMethod.Post, validator, handlerAsync);
		}

		/// <summary>
		/// Maps a POST route to a handler with the provided type based on the HTTP "Authorization: Bearer {TOKEN}" header.
		/// </summary>
		/// <typeparam name="TRequest">The type of request being received at the route.</typeparam>
		/// <param name="route">The route to authorize against.</param>
		/// <param name="requiresAuth">Indicates if this route requires a valid authorization.</param>
		/// <param name="permission">The permission required to access the route.</param>
		/// <param name="validator">The validator to utilize for validating the request.</param>
		/// <param name="handlerAsync">The handler for the route.</param>
		/// <remarks>
		/// This method will return an unauthorized response if the request "Authorization" header is invalid or does not contain the provided permission.
		/// </remarks>
		public void MapPost<TRequest>(
			string route,
			bool requiresAuth,
			ServicePermission? permission,
			IValidator validator,
			Func<TRequest, Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync
		)
		{
			// Passes requiresAuth and permission through, and the handler also receives route
			// parameters.
			Map(route, requiresAuth, permission, HttpMethod.Post, validator, handlerAsync);
		}

		/// <summary>
		/// Maps a POST route to a handler with the provided type based on the HTTP "Authorization: Bearer {TOKEN}" header.
		/// </summary>
		/// <param name="route">The route to authorize against.</param>
		/// <param name="permission">The permission required to access the route.</param>
		/// <param name="handlerAsync">The handler for the route.</param>
		/// <remarks>
		/// This method will return an unauthorized response if the request "Authorization" header is invalid or does not contain the provided permission.
		/// </remarks>
		public void MapPost(
			string route,
			ServicePermission permission,
			Func<Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync
		)
		{
			// A handler without a request body is stored with a no-op validator, and authorization
			// is forced on.
			Map(route, true, permission, HttpMethod.Post, handlerAsync);
		}

		/// <summary>
		/// Maps a POST route to a handler with the provided type based on the HTTP "Authorization: Bearer {TOKEN}" header.
		/// </summary>
		/// <param name="route">The route to authorize against.</param>
		/// <param name="requiresAuth">Indicates if this route requires a valid authorization.</param>
		/// <param name="permission">The permission required to access the route.</param>
		/// <param name="handlerAsync">The handler for the route.</param>
		/// <remarks>
		/// This method will return an unauthorized response if the request "Authorization" header is invalid or does not contain the provided permission.
		/// </remarks>
		public void MapPost(
			string route,
			bool requiresAuth,
			ServicePermission? permission,
			Func<Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync
		)
		{
			// A bodyless handler where the caller decides whether authorization is required.
			Map(route, requiresAuth, permission, HttpMethod.Post, handlerAsync);
		}

		/// <summary>
		/// Maps a PATCH route (auth required) to a handler with the provided type based on the HTTP "Authorization: Bearer {TOKEN}" header.
		/// </summary>
		/// <typeparam name="TRequest">The type of request being received at the route.</typeparam>
		/// <param name="route">The route to authorize against.</param>
		/// <param name="permission">The permission required to access the route.</param>
		/// <param name="validator">The validator to utilize for validating the request.</param>
		/// <param name="handlerAsync">The handler for the route.</param>
		/// <remarks>
		/// This method will return an unauthorized response if the request "Authorization" header is invalid or does not contain the provided permission.
		/// </remarks>
		public void MapPatch<TRequest>(
			string route,
			ServicePermission permission,
			IValidator validator,
			Func<TRequest, Guid?, CancellationToken, Task<Response>> handlerAsync
		)
		{
			// Uses PATCH with authorization forced on, so permission must be set.
			Map(route, true, permission, HttpMethod.Patch, validator, handlerAsync);
		}

		/// <summary>
		/// Maps a PATCH route (auth required) to a handler with the provided type based on the HTTP "Authorization: Bearer {TOKEN}" header.
		/// </summary>
		/// <typeparam name="TRequest">The type of request being received at the route.</typeparam>
		/// <param name="route">The route to authorize against.</param>
		/// <param name="permission">The permission required to access the route.</param>
		/// <param name="validator">The validator to utilize for validating the request.</param>
		/// <param name="handlerAsync">The handler for the route.</param>
		/// <remarks>
		/// This method will return an unauthorized response if the request "Authorization" header is invalid or does not contain the provided permission.
		/// </remarks>
		public void MapPatch<TRequest>(
			string route,
			ServicePermission permission,
			IValidator validator,
			Func<TRequest, Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync
		)
		{
			// Uses PATCH with authorization forced on, and the handler also receives route
			// parameters.
			Map(route, true, permission, HttpMethod.Patch, validator, handlerAsync);
		}

		/// <summary>
		/// Maps a PATCH route to a handler with the provided type based on the HTTP "Authorization: Bearer {TOKEN}" header.
		/// </summary>
		/// <typeparam name="TRequest">The type of request being received at the route.</typeparam>
		/// <param name="route">The route to authorize against.</param>
		/// <param name="requiresAuth">Indicates if this route requires a valid authorization.</param>
		/// <param name="permission">The permission required to access the route.</param>
		/// <param name="validator">The validator to utilize for validating the request.</param>
		/// <param name="handlerAsync">The handler for the route.</param>
		/// <remarks>
		/// This method will return an unauthorized response if the request "Authorization" header is invalid or does not contain the provided permission.
		/// </remarks>
		public void MapPatch<TRequest>(
			string route,
			bool requiresAuth,
			ServicePermission? permission,
			IValidator validator,
			Func<TRequest, Guid?, CancellationToken, Task<Response>> handlerAsync
		)
		{
			// requiresAuth and permission are passed through unchanged for PATCH.
			Map(route, requiresAuth, permission, HttpMethod.Patch, validator, handlerAsync);
		}

		/// <summary>
		/// Maps a PATCH route to a handler with the provided type based on the HTTP "Authorization: Bearer {TOKEN}" header.
		/// </summary>
		/// <typeparam name="TRequest">The type of request being received at the route.</typeparam>
		/// <param name="route">The route to authorize against.</param>
		/// <param name="requiresAuth">Indicates if this route requires a valid authorization.</param>
		/// <param name="permission">The permission required to access the route.</param>
		/// <param name="validator">The validator to utilize for validating the request.</param>
		/// <param name="handlerAsync">The handler for the route.</param>
		/// <remarks>
		/// This method will return an unauthorized response if the request "Authorization" header is invalid or does not contain the provided permission.
		/// </remarks>
		public void MapPatch<TRequest>(
			string route,
			bool requiresAuth,
			ServicePermission? permission,
			IValidator validator,
			Func<TRequest, Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync
		)
		{
			// PATCH with caller-chosen authorization, and the handler also receives route
			// parameters.
			Map(route, requiresAuth, permission, HttpMethod.Patch, validator, handlerAsync);
		}

		/// <summary>
		/// Maps a PATCH route to a handler with the provided type based on the HTTP "Authorization: Bearer {TOKEN}" header.
		/// </summary>
		/// <param name="route">The route to authorize against.</param>
		/// <param name="permission">The permission required to access the route.</param>
		/// <param name="handlerAsync">The handler for the route.</param>
		/// <remarks>
		/// This method will return an unauthorized response if the request "Authorization" header is invalid or does not contain the provided permission.
		/// </remarks>
		public void MapPatch(
			string route,
			ServicePermission permission,
			Func<Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync
		)
		{
			// A bodyless PATCH handler with a no-op validator and authorization forced on.
			Map(route, true, permission, HttpMethod.Patch, handlerAsync);
		}

		/// <summary>
		/// Maps a PATCH route to a handler with the provided type based on the HTTP "Authorization: Bearer {TOKEN}" header.
		/// </summary>
		/// <param name="route">The route to authorize against.</param>
		/// <param name="requiresAuth">Indicates if this route requires a valid authorization.</param>
		/// <param name="permission">The permission required to access the route.</param>
		/// <param name="handlerAsync">The handler for the route.</param>
		/// <remarks>
		/// This method will return an unauthorized response if the request "Authorization" header is invalid or does not contain the provided permission.
		/// </remarks>
		public void MapPatch(
			string route,
			bool requiresAuth,
			ServicePermission? permission,
			Func<Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync
		)
		{
			// A bodyless PATCH handler where the caller decides whether authorization is required.
			Map(route, requiresAuth, permission, HttpMethod.Patch, handlerAsync);
		}

		/// <summary>
		/// Maps the provided route.
		/// </summary>
		/// <typeparam name="TRequest">The type of request being received at the route.</typeparam>
		/// <param name="route">The route to authorize against.</param>
		/// <param name="requiresAuth">Indicates if this route requires a valid authorization.</param>
		/// <param name="permission">The permission required to access the route.</param>
		/// <param name="verb">The verb to map to the route.</param>
		/// <param name="validator">The validator to utilize for validating the request.</param>
		/// <param name="handlerAsync">The handler for the route.</param>
		/// <remarks>
		/// This method will return an unauthorized response if the request "Authorization" header is invalid or does not contain the provided permission. 
		/// </remarks>
		private void Map<TRequest>(
			string route,
			bool requiresAuth,
			ServicePermission? permission,
			HttpMethod verb,
			IValidator validator,
			Func<TRequest, Guid?, CancellationToken, Task<Response>> handlerAsync
		)
		{
			// Overloads are picked by the handler's delegate shape, so the route-parameter variant
			// cannot be mistaken for this one.
			_routeMap.Add(route, requiresAuth, permission, verb, validator, handlerAsync);
		}

		/// <summary>
		/// Maps the provided route.
		/// </summary>
		/// <typeparam name="TRequest">The type of request being received at the route.</typeparam>
		/// <param name="route">The route to authorize against.</param>
		/// <param name="requiresAuth">Indicates if this route requires a valid authorization.</param>
		/// <param name="permission">The permission required to access the route.</param>
		/// <param name="verb">The verb to map to the route.</param>
		/// <param name="validator">The validator to utilize for validating the request.</param>
		/// <param name="handlerAsync">The handler for the route.</param>
		/// <remarks>
		/// This method will return an unauthorized response if the request "Authorization" header is invalid or does not contain the provided permission. 
		/// </remarks>
		private void Map<TRequest>(
			string route,
			bool requiresAuth,
			ServicePermission? permission,
			HttpMethod verb,
			IValidator validator,
			Func<TRequest, Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync
		)
		{
			// Forwards to the map overload that passes route parameters through to the handler.
			_routeMap.Add(route, requiresAuth, permission, verb, validator, handlerAsync);
		}

		/// <summary>
		/// Maps the provided route.
		/// </summary>
		/// <param name="route">The route to authorize against.</param>
		/// <param name="requiresAuth">Indicates if this route requires a valid authorization.</param>
		/// <param name="permission">The permission required to access the route.</param>
		/// <param name="verb">The verb to map to the route.</param>
		/// <param name="handlerAsync">The handler for the route.</param>
		/// <remarks>
		/// This method will return an unauthorized response if the request "Authorization" header is invalid or does not contain the provided permission. 
		/// </remarks>
		private void Map(
			string route,
			bool requiresAuth,
			ServicePermission? permission,
			HttpMethod verb,
			Func<Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync
		)
		{
			// Forwards to the bodyless overload, which stores no request type.
			_routeMap.Add(route, requiresAuth, permission, verb, handlerAsync);
		}
	}
}
