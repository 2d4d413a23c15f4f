/*
 * Starts a logging scope only if no scope with the same identifier is already active in the
 * current async flow, and returns null otherwise. Active identifiers live in an AsyncLocal set
 * that each new scope replaces with a copy. Disposing the returned scope removes its identifier
 * again.
 */
using Microsoft.Extensions.Logging;

namespace Dorroza.Communication.Peer.Logging;

internal class LogScopeProvider : ILogScopeProvider
{
    public IDisposable? EnsureScope<TState>(ILogger logger, string identifier, TState data) where TState : notnull
    {
        _activeScopes.Value ??= [];
        bool isActive;
        lock (_activeScopes.Value)
        {
            isActive = _activeScopes.Value.Contains(identifier);
        }
        if (isActive)
        {
            // Nested calls with the same identifier therefore add no duplicate scope.
            return null;
        }
        else
        {
            var scope = logger.BeginScope(data);
            if (scope == null)
            {
                // A logger that returns no scope leaves the active set unchanged.
                return null;
            }
            else
            {
                // Each new scope works on its own copy of the set, so parallel child flows do not
                // share one set.
                var current = _activeScopes.Value;
                lock (current)
                {
                    _activeScopes.Value = new HashSet<string>(current);
                }
                return new ActiveScope(scope, identifier, _activeScopes.Value);
            }
        }
    }

    private readonly AsyncLocal<HashSet<string>?> _activeScopes = new();

    private class ActiveScope : IDisposable
    {
        private readonly HashSet<string> _activeScopes;
        private readonly string _identifier;
        private readonly IDisposable _scope;
        
        public ActiveScope(IDisposable scope, string identifier, HashSet<string> activeScopes)
        {
            _activeScopes = activeScopes;
            _identifier = identifier;
            _scope = scope;
            // The identifier goes into the copied set, so only this flow and the flows it starts
            // afterward see it.
            _activeScopes.Add(identifier);
        }

        public void Dispose()
        {
            _scope.Dispose();
            lock (_activeScopes)
            {
                _activeScopes.Remove(_identifier);
            }
            GC.SuppressFinalize(this);
        }
    }
}
