/*
 * Holds accepted sockets until they authenticate. AddConnection queues a raw socket with its
 * accept time under _lockObject. Each Process call then wraps the queued sockets as peer sockets,
 * starts them receiving, and keeps one per remote IP address. Process next drops sockets that have
 * gained a device, closes ones that are disconnected or have waited too long, and returns the
 * milliseconds until the nearest timeout. Sockets are removed from the lists under the lock and
 * closed after it is released.
 */
using Dorroza.Communication.Peer.Sockets;
using Dorroza.Sockets;
using System.Net.Sockets;

namespace Dorroza.Communication.Peer.Hosting.Sockets;

/// <summary>
///     Represents an object who processes incoming connections.
/// </summary>
/// <param name="logger">The logger.</param>
internal class ConnectionMonitorProcessor(IPeerSocketFactory socketFactory, ILogger<SocketHost> logger) : IConnectionMonitorProcessor
{
    /// <summary>
    /// Measured from a peer socket's ReceivingSince. A connection that has not authenticated within
    /// 10 s is closed.
    /// </summary>
    internal const int AuthenticationTimeoutMilliseconds = 10000;

    /// <summary>
    /// Peer sockets that are receiving but have no device yet. They are removed once a device is
    /// set or they are abandoned.
    /// </summary>
    private readonly List<IPeerSocket> _connections = [];

    private readonly Lock _lockObject = new();

    private readonly ILogger _logger = logger;

    /// <summary>
    /// Raw sockets queued by AddConnection, converted on the next Process call.
    /// </summary>
    private readonly List<ConnectionInfo> _newConnections = [];

    private readonly IPeerSocketFactory _socketFactory = socketFactory;

    /// <summary>
    ///     Gets the number of connections.
    /// </summary>
    public int ConnectionCount
        => _connections.Count;

    /// <summary>
    ///     Gets a count of new connections not yet being monitored.
    /// </summary>
    public int NewConnectionCount
        => _newConnections.Count;

    #region IConnectionMonitorProcessor Members

    public void AddConnection(ISocket socket)
    {
        // Timestamped outside the lock, so the time is the moment of queuing and not of acquiring
        // the lock.
        ConnectionInfo connectionInfo = new(socket, DateTimeOffset.Now);

        using(_lockObject.EnterScope())
            _newConnections.Add(connectionInfo);
    }

    /// <summary>
    ///     Disconnects all connections.
    /// </summary>
    public void DisconnectAll()
    {
        List<ConnectionInfo> newConnections;
        List<IPeerSocket> sockets;

        // Both lists are copied and cleared under the lock. Sockets are then shut down outside it,
        // so slow closes do not block AddConnection or Process.
        using(_lockObject.EnterScope())
        {
            newConnections = [.. _newConnections];
            _newConnections.Clear();
            sockets = [.. _connections];
            _connections.Clear();
        }

        foreach(ConnectionInfo connection in newConnections)
        {
            ISocket socket = connection.Socket;
            // These raw sockets were never wrapped, so they are shut down, closed and disposed
            // directly.
            socket.Shutdown(SocketShutdown.Both);
            socket.Close();
            socket.Dispose();
        }

        foreach(IPeerSocket socket in sockets)
            Abandon(socket);
    }

    /// <summary>
    ///     Processes connections.
    /// </summary>
    /// <returns>Milliseconds until the next loop.</returns>
    public int Process()
    {
        // New connections are handled first, so the returned wait also covers sockets queued since
        // the last call.
        ProcessNewConnections();

        return EvaluateExistingConnections();
    }

    #endregion

    private static void Abandon(IPeerSocket connection)
        => connection.Close();

    private int EvaluateExistingConnections()
    {
        // -1 means nothing is awaiting authentication, so there is no timeout to wait for.
        int shortestRemaining = -1;
        List<IPeerSocket> abandonConnections = [];

        using(_lockObject.EnterScope())
        {
            // Iterates backwards so that RemoveAt does not shift unvisited items.
            for(int i = _connections.Count - 1; i >= 0; i--)
            {
                IPeerSocket connection = _connections[i];

                // An authenticated socket is only removed from monitoring, not closed.
                if(connection.Device != null)
                {
                    _connections.RemoveAt(i);
                    continue;
                }

                if(!connection.IsConnected)
                {
                    abandonConnections.Add(connection);
                    _connections.RemoveAt(i);
                    continue;
                }

                // ReceivingSince is expected to be set because Receive was called when the socket
                // was added. Rounding up makes, for example, 2500.3 ms elapsed count as 2501,
                // leaving 7499 ms. 9999.2 ms becomes 10000 and times out.
                int millisecondsReceiving = (int)Math.Ceiling((DateTimeOffset.Now - connection.ReceivingSince!.Value).TotalMilliseconds);

                if(millisecondsReceiving >= AuthenticationTimeoutMilliseconds)
                {
                    _logger.LogWarning("Abandoning authentication wait for connection from {EndPoint} due to wait timeout.", connection.RemoteIPEndPoint);
                    abandonConnections.Add(connection);
                    _connections.RemoveAt(i);
                    continue;
                }

                int millisecondsRemaining = AuthenticationTimeoutMilliseconds - millisecondsReceiving;

                // Keeps the smallest remaining time, so the caller wakes for the earliest timeout.
                if(shortestRemaining == -1 || millisecondsRemaining < shortestRemaining)
                    shortestRemaining = millisecondsRemaining;
            }
        }

        foreach(IPeerSocket connection in abandonConnections)
            Abandon(connection);

        return shortestRemaining;
    }

    private void ProcessNewConnections()
    {
        List<IPeerSocket> abandonSockets = [];

        using(_lockObject.EnterScope())
        {
            if(_newConnections.Count > 0)
            {
                foreach(ConnectionInfo connectionInfo in _newConnections)
                {
                    IPeerSocket peerSocket = _socketFactory.CreateSocket(connectionInfo.Socket, connectionInfo.Connected);
                    // Each addition first removes any match, so at most one entry per address
                    // exists, which SingleOrDefault relies on.
                    IPeerSocket? existingSocket = _connections.SingleOrDefault(i => i.RemoteIPEndPoint.Address.Equals(peerSocket.RemoteIPEndPoint.Address));

                    if(existingSocket != null)
                    {
                        // One active connection per IP address.
                        abandonSockets.Add(existingSocket);
                        _connections.Remove(existingSocket);
                    }

                    _connections.Add(peerSocket);
                    // Starting to receive is what sets ReceivingSince, which the timeout check
                    // measures from.
                    peerSocket.Receive();
                }

                // Cleared after the loop. AddConnection needs the same lock, so the list cannot
                // change during enumeration.
                _newConnections.Clear();
            }
        }

        foreach(IPeerSocket connection in abandonSockets)
            Abandon(connection);
    }

    /// <summary>
    ///     Represents a connection wrapper for internal use.
    /// </summary>
    private class ConnectionInfo
    {
        /// <summary>
        /// Pairs a raw socket with its accept time, which is passed to the socket factory.
        /// </summary>
        public ConnectionInfo(ISocket socket, DateTimeOffset connected)
        {
            Connected = connected;
            Socket = socket;
        }

        internal DateTimeOffset Connected { get; }
        internal ISocket Socket { get; }
    }
}
