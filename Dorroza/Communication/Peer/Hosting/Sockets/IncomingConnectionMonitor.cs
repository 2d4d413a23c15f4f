using Dorroza.Sockets;
using Dorroza.Threading;

namespace Dorroza.Communication.Peer.Hosting.Sockets;

/// <summary>
///     Represents an object who monitors incoming connections.
/// </summary>
internal class IncomingConnectionMonitor : IIncomingConnectionMonitor
{
    private readonly IBackgrounder _backgrounder;

    private readonly IConnectionMonitorProcessor _processor;

    /// <summary>
    ///     Initializes instances of the <see cref="IncomingConnectionMonitor" /> class.
    /// </summary>
    /// <param name="processor">The connection monitor processor.</param>
    /// <param name="backgrounderFactory">The backgrounder factory.</param>
    /// <param name="logger">The logger.</param>
    public IncomingConnectionMonitor(IConnectionMonitorProcessor processor, IBackgrounderFactory backgrounderFactory, ILogger<SocketHost> logger)
    {
        // TerminateAsync runs when the backgrounder stops, closing all monitored and pending
        // connections.
        _backgrounder = backgrounderFactory.Create(ProcessAsync, null, TerminateAsync, logger);
        _processor = processor;
    }

    #region IIncomingConnectionMonitor Members

    /// <summary>
    ///     Adds an incoming connection to be monitored.
    /// </summary>
    /// <param name="socket">The socket to monitor.</param>
    public void AddConnection(ISocket socket)
    {
        _processor.AddConnection(socket);
        // Wakes the loop so a new connection is processed without waiting out the current delay.
        _backgrounder.Wake();
    }

    /// <summary>
    ///     Starts monitoring incoming connections.
    /// </summary>
    public void Start()
        => _backgrounder.Start();

    /// <summary>
    ///     Stops monitoring incoming connections.
    /// </summary>
    public void Stop()
        => _backgrounder.Stop();

    #endregion

    /// <summary>
    /// The processor's result sets how long to wait before the next pass; -1 comes back when
    /// nothing is waiting for authentication.
    /// </summary>
    internal async Task<int> ProcessAsync(CancellationToken _)
        => await Task.FromResult(_processor.Process());

    internal Task TerminateAsync()
    {
        _processor.DisconnectAll();

        return Task.CompletedTask;
    }
}
