using System.Net.Http;
using Dorroza.Api.Validation;
using Dorroza.Integrations.Site;

namespace Dorroza.Communication.Api.Routing
{
	/// <summary>
	/// Provides the route map that is utilized to locate routes.
	/// </summary>
	internal class RouteMap : IRouteMap
	{
		/// <summary>
		/// A set, so routes that share a prefix register it with the listener only once.
		/// </summary>
		private readonly HashSet<string> _prefixes = [];

		/// <summary>
		/// Keyed by the lower-cased, slash-trimmed route plus the verb, as built by GetKey.
		/// </summary>
		private readonly Dictionary<string, RouteInfo> _routes = [];

		/// <summary>
		/// Adds a route to be mapped.
		/// </summary>
		/// <typeparam name="TRequest">The type of request to be received at the route.</typeparam>
		/// <param name="route">The route to map.</param>
		/// <param name="permission">The permission required to access the route.</param>
		/// <param name="verb">The verb to map to the route.</param>
		/// <param name="validator">The validator to utilize for validating the request.</param>
		/// <param name="handlerAsync">The delegate that represents the method to invoke when the request is routed to this handler.</param>
		public void Add<TRequest>(
			string route,
			ServicePermission permission,
			HttpMethod verb,
			IValidator validator,
			Func<TRequest, Guid?, CancellationToken, Task<Response>> handlerAsync
		)
		{
			// Routes added through this overload always require authorization.
			Add(route, true, permission, verb, validator, handlerAsync);
		}

		/// <summary>
		/// Adds a route to be mapped.
		/// </summary>
		/// <typeparam name="TRequest">The type of request to be received at the route.</typeparam>
		/// <param name="route">The route to map.</param>
		/// <param name="requiresAuth">Indicates if this route requires a valid authorization.</param>
		/// <param name="permission">The permission required to access the route.</param>
		/// <param name="verb">The verb to map to the route.</param>
		/// <param name="validator">The validator to utilize for validating the request.</param>
		/// <param name="handlerAsync">The delegate that represents the method to invoke when the request is routed to this handler.</param>
		public void Add<TRequest>(
			string route,
			bool requiresAuth,
			ServicePermission? permission,
			HttpMethod verb,
			IValidator validator,
			Func<TRequest, Guid?, CancellationToken, Task<Response>> handlerAsync
		)
		{
			// The key ignores case and leading or trailing slashes, so "/Foo/" and "foo" under the
			// same verb give the same key.
			var key = GetKey(route, verb);

			_prefixes.Add(GetPrefixFromRoute(route));
			// Dictionary.Add throws if the same route and verb are already mapped, so each pair
			// can be registered only once.
			_routes.Add(
				key,
				new RouteInfo(
					route,
					requiresAuth,
					permission,
					verb,
					typeof(TRequest),
					validator,
					//- Wrap the provided delegate with one that casts the request param from object to TRequest
					//- (TRequest)request may fail if the incoming request is not the type expected by the route
					async (request, application, _, cancellationToken) => await handlerAsync((TRequest)request, application, cancellationToken)
				)
			);
		}

		/// <summary>
		/// Adds a route to be mapped.
		/// </summary>
		/// <typeparam name="TRequest">The type of request to be received at the route.</typeparam>
		/// <param name="route">The route to map.</param>
		/// <param name="requiresAuth">Indicates if this route requires a valid authorization.</param>
		/// <param name="permission">The permission required to access the route.</param>
		/// <param name="verb">The verb to map to the route.</param>
		/// <param name="validator">The validator to utilize for validating the request.</param>
		/// <param name="handlerAsync">The delegate that represents the method to invoke when the request is routed to this handler.</param>
		public void Add<TRequest>(
			string route,
			bool requiresAuth,
			ServicePermission? permission,
			HttpMethod verb,
			IValidator validator,
			Func<TRequest, Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync
		)
		{
			var key = GetKey(route, verb);

			_prefixes.Add(GetPrefixFromRoute(route));
			_routes.Add(
				key,
				new RouteInfo(
					route,
					requiresAuth,
					permission,
					verb,
					typeof(TRequest),
					validator,
					//- Wrap the provided delegate with one that casts the request param from object to TRequest
					//- (TRequest)request may fail if the incoming request is not the type expected by the route
					async (request, application, routeParams, cancellationToken) => await handlerAsync((TRequest)request, application, routeParams, cancellationToken)
				)
			);
		}

		/// <summary>
		/// Adds a route to be mapped.
		/// </summary>
		/// <param name="route">The route to map.</param>
		/// <param name="requiresAuth">Indicates if this route requires a valid authorization.</param>
		/// <param name="permission">The permission required to access the route.</param>
		/// <param name="verb">The verb to map to the route.</param>
		/// <param name="handlerAsync">The delegate that represents the method to invoke when the request is routed to this handler.</param>
		public void Add(
			string route,
			bool requiresAuth,
			ServicePermission? permission,
			HttpMethod verb,
			Func<Guid?, IReadOnlyDictionary<string, string>, CancellationToken, Task<Response>> handlerAsync
		)
		{
			var key = GetKey(route, verb);

			_prefixes.Add(GetPrefixFromRoute(route));
			// No request type and a no-op validator are stored, and the wrapper drops the request
			// argument, so this handler never receives a body.
			_routes.Add(
				key,
				new RouteInfo(
					route,
					requiresAuth,
					permission,
					verb,
					null,
					new NoOpValidator(),
					async (_, application, routeParams, cancellationToken) => await handlerAsync(application, routeParams, cancellationToken)
				)
			);
		}

		/// <summary>
		/// Gets the <see cref="RouteInfo"/> for the provided route and verb.
		/// </summary>
		/// <param name="route">The route to find the <see cref="RouteInfo"/> for.</param>
		/// <param name="verb">The verb applied for the route.</param>
		/// <returns>The <see cref="RouteInfo"/> for the provided route.</returns>
		public RouteInfo? Get(
			string route,
			HttpMethod verb
		)
		{
			// Lower-cased and trimmed here because IsRouteMatch only lower-cases the template, not
			// the route it is given.
			var normalized = route.Trim('/').ToLower();
			// A literal route, or a template passed in its exact text, is found here without
			// scanning.
			var key = GetKey(route, verb);

			//- Attempt to get the RouteInfo with a basic match
			if (_routes.TryGetValue(key, out var info)) return info;

			//- Otherwise, loop through all defined routes and look for parameter matches
			foreach (var pair in _routes)
			{
				var candidate = pair.Value;

				// Templates registered under other verbs are never considered.
				if (candidate.Verb != verb) continue;

				// The first template that matches is returned, and dictionary enumeration order is
				// not guaranteed, so overlapping templates can resolve to either one.
				if (IsRouteMatch(candidate.Route, normalized)) return candidate;
			}

			return null;
		}

		/// <summary>
		/// Extracts any route parameters from the provided <paramref name="actualRoute"/> as defined by the provided <paramref name="routeTemplate"/>.
		/// </summary>
		/// <param name="routeTemplate">The configured route to extract the parameters from.</param>
		/// <param name="actualRoute">The route to extract the parameters from.</param>
		/// <returns>A set of route parameters extracted from the provided <paramref name="actualRoute"/>.</returns>
		/// <remarks>
		/// This method will not perform any validation and will simply extract the values matching the template.
		/// If the provided <paramref name="routeTemplate"/> doesn't have the same number of segments as the provided <paramref name="actualRoute"/>, this will return an empty collection of 
		/// parameters.
		/// The values extracted are from the <paramref name="actualRoute"/> and not defined in the <paramref name="routeTemplate"/> and are set to the last match of the parameter name in the provided 
		/// <paramref name="routeTemplate"/>.
		/// E.g., 
		///     <paramref name="routeTemplate"/>=/foo/{id}/{id}/{id2} will extract values for the parameters "id" and "id2", where "id" will be set as the last occurring value for "id".
		///           /foo/{id}/{id}/{id2} -> { "id":"value1", "id2":"value2" } where "value1" is the raw value matching the last {id} in the <paramref name="actualRoute"/>.
		/// </remarks>
		public IReadOnlyDictionary<string, string> ExtractParameters(string routeTemplate, string actualRoute)
		{
			var parameters = new Dictionary<string, string>();
			// Neither side is lower-cased here, so extracted values keep the casing of the
			// request.
			var templateSegments = routeTemplate.Trim('/').Split('/');
			var actualSegments = actualRoute.Trim('/').Split('/');

			// A differing segment count returns an empty dictionary rather than null.
			if (templateSegments.Length != actualSegments.Length) return parameters;

			for (var index = 0; index < templateSegments.Length; index++)
			{
				var templateSegment = templateSegments[index];

				if (templateSegment.StartsWith('{') && templateSegment.EndsWith('}'))
				{
					var parameterName = templateSegment.Trim('{', '}');

					// A repeated parameter name is overwritten, so the last occurrence wins.
					parameters[parameterName] = actualSegments[index];
				}
			}

			return parameters;
		}

		/// <summary>
		/// Gets a collection of the expected route prefixes.
		/// </summary>
		/// <returns>A collection of all of the expected route prefixes.</returns>
		/// <remarks>
		/// A prefix is the "root" of a route, e.g. myroute for a route of myroute/foo/{id}/bar
		/// </remarks>
		public IEnumerable<string> GetPrefixes() =>
			_prefixes;

		/// <summary>
		/// Example: "/Foo/Bar/" with POST gives "foo/bar|post".
		/// </summary>
		private static string GetKey(
			string route,
			HttpMethod verb
		) =>
			route.Trim('/').ToLower() + "|" + verb.ToString().ToLower();

		private static string GetPrefixFromRoute(
			string route
		)
		{
			// Segments are taken up to the first placeholder. "myroute/foo/{id}/bar" gives
			// "myroute/foo", and a route starting with a placeholder gives an empty prefix.
			var segments = route.Trim('/').Split('/');
			List<string> prefix = [];

			foreach (var segment in segments)
			{
				if (segment.StartsWith('{') && segment.EndsWith('}')) break;

				prefix.Add(segment);
			}

			return string.Join('/', prefix);
		}

		private static bool IsRouteMatch(string routeTemplate, string actualRoute)
		{
			// The caller must pass an already lower-cased, trimmed route, because only the
			// template is normalized here.
			var templateSegments = routeTemplate.Trim('/').ToLower().Split('/');
			var actualSegments = actualRoute.Split('/');

			if (templateSegments.Length != actualSegments.Length) return false;

			for (var i = 0; i < templateSegments.Length; i++)
			{
				var templateSegment = templateSegments[i];
				var actualSegment = actualSegments[i];

				//- Allow placeholders like {id}
				if (templateSegment.StartsWith('{') && templateSegment.EndsWith('}')) continue;

				// Literal segments must match exactly after lower-casing.
				if (templateSegment != actualSegment) return false;
			}

			return true;
		}
	}
}
