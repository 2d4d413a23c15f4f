/*
 * Adapts many handler shapes to the one fully general form that takes a request, source and token
 * and returns an async reply, which alone registers with the route map. Each shape may be sync or
 * async and may or may not take a request, source, token or reply. Handlers without a request are
 * mapped with NoRequest, so RouteMap skips deserialization. Handlers without a reply return
 * NoReply, which RouteMap turns into null. Sync handlers are wrapped in Task.FromResult, and
 * shapes without a source or token reach the general form through the other overloads and ignore
 * those arguments.
 */
using Dorroza.Communication.Peer.Peering;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Communication.Peer.Hosting.Sockets.Routing;

/// <inheritdoc/>
internal class RouteMapper(IRouteMap routeMap) : IRouteMapper
{
    /// <summary>
    /// One shared instance is enough, since RouteMap discards NoReply results.
    /// </summary>
    private static readonly NoReply _noReply = new();
    /// <summary>
    /// Every overload ends in Add on this map, so with RouteMap, mapping a route name twice throws.
    /// </summary>
    private readonly IRouteMap _routeMap = routeMap;

    /// <inheritdoc/>
    public void Map(string route, Action handler)
        => Map<NoRequest, NoReply>(route, r => { handler(); return _noReply; });

    /// <inheritdoc/>
    public void Map(string route, Action<IMessageSource> handler)
        => Map<NoRequest, NoReply>(route, (r, s) => { handler(s); return _noReply; });

    /// <inheritdoc/>
    public void Map<TRequest>(string route, Action<TRequest> handler)
        => Map<TRequest, NoReply>(route, r => { handler(r); return _noReply; });

    /// <inheritdoc/>
    public void Map<TRequest>(string route, Action<TRequest, IMessageSource> handler)
        => Map<TRequest, NoReply>(route, (r, s) => { handler(r, s); return _noReply; });

    /// <inheritdoc/>
    public void Map<TReply>(string route, Func<TReply?> handler)
        => Map<NoRequest, TReply>(route, r => handler());

    /// <inheritdoc/>
    public void Map<TReply>(string route, Func<IMessageSource, TReply?> handler)
        => Map<NoRequest, TReply>(route, (r, s) => handler(s));

    /// <inheritdoc/>
    public void Map<TRequest, TReply>(string route, Func<TRequest?, TReply?> handler)
        => Map(route, async (TRequest? r, CancellationToken t) => await Task.FromResult(handler(r)));

    /// <inheritdoc/>
    public void Map<TRequest, TReply>(string route, Func<TRequest?, IMessageSource, TReply?> handler)
        => Map(route, async (TRequest? r, IMessageSource s, CancellationToken t)
            => await Task.FromResult(handler(r, s)));

    /// <inheritdoc/>
    public void Map(string route, Func<CancellationToken, Task> handlerAsync)
        => Map<NoRequest, NoReply>(route, async (r, t) => { await handlerAsync(t); return _noReply; });

    /// <inheritdoc/>
    public void Map(string route, Func<IMessageSource, CancellationToken, Task> handlerAsync)
        => Map<NoRequest, NoReply>(route, async (r, s, t) => { await handlerAsync(s, t); return _noReply; });

    /// <inheritdoc/>
    public void Map<TRequest>(string route, Func<TRequest, CancellationToken, Task> handlerAsync)
        => Map<TRequest, NoReply>(route, async (r, t) => { await handlerAsync(r, t); return _noReply; });

    /// <inheritdoc/>
    public void Map<TRequest>(
        string route,
        Func<TRequest, IMessageSource, CancellationToken, Task> handlerAsync)
        => Map<TRequest, NoReply>(route, async (r, s, t) => { await handlerAsync(r, s, t); return _noReply; });

    /// <inheritdoc/>
    public void Map<TReply>(string route, Func<CancellationToken, Task<TReply?>> handlerAsync)
        => Map<NoRequest, TReply>(route, async (r, t) => await handlerAsync(t));

    /// <inheritdoc/>
    public void Map<TReply>(
        string route,
        Func<IMessageSource, CancellationToken, Task<TReply?>> handlerAsync)
        => Map<NoRequest, TReply>(route, async (r, s, t) => await handlerAsync(s, t));

    /// <inheritdoc/>
    public void Map<TRequest, TReply>(
        string route,
        Func<TRequest?, CancellationToken, Task<TReply?>> handlerAsync)
        => Map<TRequest, TReply>(route, async (r, s, t) => await handlerAsync(r, t));

    /// <inheritdoc/>
    public void Map<TRequest, TReply>(
        string route,
        Func<TRequest?, IMessageSource, CancellationToken, Task<TReply?>> handlerAsync)
        => _routeMap.Add(route, handlerAsync);
}
