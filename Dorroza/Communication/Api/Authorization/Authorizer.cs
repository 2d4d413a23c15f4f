using Dorroza.Communication.Api.Authentication;
using Dorroza.Communication.Api.Http;
using Dorroza.Integrations.Site;
using Dorroza.Threading;

namespace Dorroza.Communication.Api.Authorization
{
	/// <summary>
	/// An internal implementation of <see cref="IAuthorizer"/>.
	/// </summary>
	internal class Authorizer : IAuthorizer
	{
		/// <summary>
		/// Guards both dictionaries and _nextExpiryCheck.
		/// </summary>
		private readonly Lock _lockObject;

		/// <summary>
		/// The earliest known expiration. It is null when there are no sessions, which skips the
		/// expiry scan.
		/// </summary>
		private DateTimeOffset? _nextExpiryCheck;

		private readonly Dictionary<string, Session> _sessionsByAccessKey;

		private readonly Dictionary<string, Session> _sessionsByToken;

		private readonly ITimeProvider _timeProvider;

		/// <summary>
		/// Initializes a new instance of the <see cref="Authorizer"/> class.
		/// </summary>
		public Authorizer(
			ITimeProvider timeProvider
		)
		{
			_timeProvider = timeProvider;
			_lockObject = new Lock();
			_sessionsByAccessKey = new Dictionary<string, Session>();
			_sessionsByToken = new Dictionary<string, Session>();
		}

		/// <summary>
		/// Performs authorization on the provided <see cref="IHttpListenerRequest"/>.
		/// </summary>
		/// <param name="request">The <see cref="IHttpListenerRequest"/> to check to perform authorization for.</param>
		/// <param name="permission">The permission that must exist to be authorized.</param>
		/// <returns>The <see cref="AuthorizeResult"/> for the provided <paramref name="request"/>.</returns>
		public AuthorizeResult Authorize(
			IHttpListenerRequest request,
			ServicePermission permission
		)
		{
			var header = request.Headers["Authorization"];

			// The "Bearer " match is case-sensitive and needs exactly one space.
			if (header == null || !header.StartsWith("Bearer "))
			{
				return new AuthorizeResult(AuthorizeResultCode.NoSession);
			}

			var token = header["Bearer ".Length..];

			using (_lockObject.EnterScope())
			{
				// Expired sessions are removed before the lookup, so an expired token is reported
				// as NoSession.
				ExpireSessions();

				_sessionsByToken.TryGetValue(token, out var session);

				if (session == null)
					return new AuthorizeResult(AuthorizeResultCode.NoSession);

				// Succeeds only when the permission is in the session's list. A null
				// ServicePermissions was stored as empty, so nothing passes.
				if (session.Permissions.Contains(permission))
					return new AuthorizeResult(AuthorizeResultCode.Success, session.ApplicationId);

				return new AuthorizeResult(AuthorizeResultCode.NoPermission);
			}
		}

		/// <summary>
		/// Causes the <see cref="IAuthorizer"/> to register a new authorization session for future requests to authorize against.
		/// </summary>
		/// <param name="accessKey">The access key that created the session.</param>
		/// <param name="application">The <see cref="Application"/> being authorized for.</param>
		/// <param name="token">The <see cref="AuthToken"/>.</param>
		public void Register(
			string accessKey,
			Dorroza.Integrations.Site.Application application,
			AuthToken token
		)
		{
			var session = new Session(
				accessKey,
				application.Id,
				application.Name,
				application.ServicePermissions ?? [],
				token.Token,
				token.Expiration
			);

			using (_lockObject.EnterScope())
			{
				ExpireSessions();

				// Each access key holds at most one session, so a new registration replaces the
				// old one and its token stops working.
				if (_sessionsByAccessKey.TryGetValue(accessKey, out var oldSession))
				{
					_sessionsByAccessKey.Remove(accessKey);
					_sessionsByToken.Remove(oldSession.Token);
				}

				_sessionsByAccessKey.Add(accessKey, session);
				// Throws if the token is already held by a session under a different access key.
				_sessionsByToken.Add(session.Token, session);

				// Only set when null. An earlier pending check stays, and ExpireSessions
				// recalculates the minimum when it runs.
				_nextExpiryCheck ??= session.Expiration;
			}
		}

		/// <summary>
		/// Performs session expiration if it hasn't happened already.
		/// </summary>
		private void ExpireSessions()
		{
			if (_nextExpiryCheck == null) return;

			var now = _timeProvider.GetLocalNow();

			// Skips the full scan until the earliest known expiration has passed.
			if (_nextExpiryCheck > now) return;

			// A session expires at exactly its expiration time.
			var toRemove = _sessionsByAccessKey.Values.Where(x => x.Expiration <= now).ToArray();

			foreach (var session in toRemove)
			{
				_sessionsByAccessKey.Remove(session.AccessKey);
				_sessionsByToken.Remove(session.Token);
			}

			if (_sessionsByToken.Count == 0)
			{
				_nextExpiryCheck = null;
				return;
			}

			// Moves the next check to the soonest remaining expiration.
			_nextExpiryCheck = _sessionsByAccessKey.Values.Min(x => x.Expiration);
		}
	}
}
