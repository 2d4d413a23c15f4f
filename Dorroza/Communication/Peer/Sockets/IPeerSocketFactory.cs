/*
 * Creates peer sockets either for a device number or around an existing socket with its connect
 * time.
 */
using System;
using Dorroza.Sockets;

namespace Dorroza.Communication.Peer.Sockets;

internal interface IPeerSocketFactory
{
    IPeerSocket CreateSocket( int device );
    IPeerSocket CreateSocket( ISocket socket, DateTimeOffset connected );
}
