/*
 * Registers handlers by route in every shape a handler may take: with or without a request type,
 * with or without a reply type, and with or without the IMessageSource of the sender. Each shape
 * comes in a synchronous form and an async form with cancellation. The sixteen overloads are the
 * eight synchronous and eight async combinations of those three choices.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Communication.Peer.Hosting.Sockets.Routing;

public interface IRouteMapper
{
    void Map( string route, Action handler );
    void Map( string route, Action<IMessageSource> handler );
    void Map<TRequest>( string route, Action<TRequest> handler );
    void Map<TRequest>( string route, Action<TRequest, IMessageSource> handler );
    void Map<TReply>( string route, Func<TReply> handler );
    void Map<TReply>( string route, Func<IMessageSource, TReply> handler );
    void Map<TRequest, TReply>( string route, Func<TRequest, TReply> handler );
    void Map<TRequest, TReply>( string route, Func<TRequest, IMessageSource, TReply> handler );
    /// <summary>
    /// Async forms take the CancellationToken as their last parameter, after any request and
    /// source.
    /// </summary>
    void Map( string route, Func<CancellationToken, Task> handlerAsync );
    void Map( string route, Func<IMessageSource, CancellationToken, Task> handlerAsync );
    void Map<TRequest>( string route, Func<TRequest, CancellationToken, Task> handlerAsync );
    void Map<TRequest>( string route, Func<TRequest, IMessageSource, CancellationToken, Task> handlerAsync );
    void Map<TReply>( string route, Func<CancellationToken, Task<TReply>> handlerAsync );
    void Map<TReply>( string route, Func<IMessageSource, CancellationToken, Task<TReply>> handlerAsync );
    void Map<TRequest, TReply>( string route, Func<TRequest, CancellationToken, Task<TReply>> handlerAsync );
    void Map<TRequest, TReply>( string route, Func<TRequest, IMessageSource, CancellationToken, Task<TReply>> handlerAsync );
}
