/*
 * Stores one type-erased async handler per route name. Add wraps a typed handler so the JSON
 * payload is deserialized to TRequest. The payload is skipped, and the default value is passed,
 * when TRequest is NoRequest or the payload is null. Get returns null for an unknown route, and
 * Add throws on a duplicate name, since it uses Dictionary.Add.
 */
using Dorroza.Communication.Peer.Peering;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Communication.Peer.Hosting.Sockets.Routing;

/// <inheritdoc/>
internal class RouteMap : IRouteMap
{
    private readonly Dictionary<string, Func<string?, IMessageSource, CancellationToken, Task<object?>>>
        _handlers = [];

    /// <inheritdoc/>
    public void Add<TRequest, TReply>(
        string route,
        Func<TRequest?, IMessageSource, CancellationToken, Task<TReply?>> handlerAsync)
    {
        _handlers.Add(route, async (r, s, t) =>
        {
            var request = (typeof(TRequest) == typeof(NoRequest) || r is null)
                ? default
                : JsonSerializer.Deserialize<TRequest>(r);
            var reply = await handlerAsync(request, s, t);
            // A NoReply result becomes null, so the serialized reply carries no NoReply object.
            return typeof(TReply) == typeof(NoReply) ? null : (object?)reply;
        });
    }

    /// <inheritdoc/>
    public void Clear() => _handlers.Clear();

    /// <inheritdoc/>
    public Func<string?, IMessageSource, CancellationToken, Task<object?>> Get(string route)
    {
        _handlers.TryGetValue(route, out var handler);
        return handler;
    }
}
