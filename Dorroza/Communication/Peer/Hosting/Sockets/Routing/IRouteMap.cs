/*
 * Stores handlers by route. Add takes a typed async handler, while Get returns one that takes the
 * request as a string and returns object.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Communication.Peer.Hosting.Sockets.Routing;

internal interface IRouteMap
{
    void Add<TRequest, TReply>( string route, Func<TRequest, IMessageSource, CancellationToken, Task<TReply>> handlerAsync );

    void Clear( );

    Func<string, IMessageSource, CancellationToken, Task<object>> Get( string route );
}
