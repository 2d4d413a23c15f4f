/*
 * Runs a TCP listener on a background loop. Start stores the address and port and starts the
 * backgrounder. RunAsync then waits briefly for a local address, binds, listens and reports
 * Running. It hands each accepted socket to the connection monitor until cancelled. Socket errors
 * map to PortInUse, AddressMismatch or UnknownFailure, and the finally block reports Stopped and
 * stops the monitor on every exit. SetStatus raises StatusChanged synchronously on the loop's
 * thread, and only when the status actually changes.
 */
using Dorroza.Logging;
using System.Net;
using System.Net.Sockets;
using Dorroza.Sockets;
using Dorroza.Threading;
using Dorroza.Threading.Tasks;

namespace Dorroza.Communication.Peer.Hosting.Sockets;

/// <summary>
///     Represents the host for Peer communication.
/// </summary>
internal class SocketHost : IHost
{
    /// <summary>
    /// Caps the backoff loop. Because the check happens before each delay, the total wait can
    /// overshoot this value.
    /// </summary>
    private const int MaxAddressDelayMilliseconds = 15000;

    private readonly IBackgrounder _backgrounder;

    private readonly ICommunicationStatus _communicationStatus;

    private readonly IIncomingConnectionMonitor _connectionMonitor;

    private IPAddress? _ipAddress;

    /// <summary>
    /// Starts as Stopped, and SetStatus suppresses repeats, so each run begins by reporting
    /// Starting.
    /// </summary>
    private HostingStatus _status = HostingStatus.Stopped;

    private readonly ILogger _logger;

    private int _port;

    private readonly ISocketFactory _socketFactory;

    private readonly ITaskStatics _taskStatics;

    /// <summary>
    ///     Initializes instances of the <see cref="SocketHost" /> class.
    /// </summary>
    /// <param name="socketFactory">The socket factory.</param>
    /// <param name="connectionProcessor">The connection monitor.</param>
    /// <param name="communicationStatus">The communication status.</param>
    /// <param name="backgrounderFactory">The backgrounder factory.</param>
    /// <param name="taskStatics">The task statics.</param>
    /// <param name="logger">The logger.</param>
    public SocketHost(ISocketFactory socketFactory, IIncomingConnectionMonitor connectionProcessor, ICommunicationStatus communicationStatus, IBackgrounderFactory backgrounderFactory, ITaskStatics taskStatics, ILogger<HostService> logger)
    {
        _backgrounder = backgrounderFactory.Create(RunAsync, logger);
        _communicationStatus = communicationStatus;
        _connectionMonitor = connectionProcessor;
        _logger = logger;
        _socketFactory = socketFactory;
        _taskStatics = taskStatics;
    }

    #region IHost Members

    /// <summary>
    ///     Occurs when the status is changed.
    /// </summary>
    public event Action<HostingStatus>? StatusChanged;

    /// <summary>
    ///     Gets the <see cref="HostingStatus" />.
    /// </summary>
    public HostingStatus Status
        => _status;

    /// <summary>
    ///     Starts the host.
    /// </summary>
    /// <param name="ipAddress">The IP address.</param>
    /// <param name="port">The port.</param>
    public void Start(IPAddress ipAddress, int port)
    {
        // Read by RunAsync, so they are stored before the backgrounder starts.
        _ipAddress = ipAddress;
        _port = port;

        _backgrounder.Start();
    }

    /// <summary>
    ///     Stops the host.
    /// </summary>
    public void Stop()
        => _backgrounder.Stop();

    #endregion

    internal async Task RunAsync(CancellationToken cancellationToken)
    {
        // Created outside the try blocks so that the outer finally disposes it on every path.
        ISocket serverSocket = _socketFactory.CreateSocket(SocketType.Stream, ProtocolType.Tcp);

        try
        {
            // Start always sets _ipAddress before starting the backgrounder.
            IPEndPoint endPoint = new(_ipAddress!, _port);
            // Distinguishes failures during AcceptAsync from failures while binding, for the
            // InvalidArgument filter.
            bool running = false;

            try
            {
                SetStatus(HostingStatus.Starting);

                // Can return with no local address after the cap or when the network is down. Bind
                // may then fail with AddressNotAvailable.
                await WaitForAddressAsync(cancellationToken);

                serverSocket.Bind(endPoint);
                serverSocket.Listen();
                _logger.LogInformation("Listening for peer connections on {EndPoint}.", endPoint);

                SetStatus(HostingStatus.Running);

                running = true;
                // The monitor starts only once listening succeeds. The finally block stops it on
                // every path.
                _connectionMonitor.Start();

                // Cancellation normally surfaces as an OperationCanceledException from AcceptAsync
                // rather than through this check.
                while(!cancellationToken.IsCancellationRequested)
                {
                    ISocket socket = await serverSocket.AcceptAsync(cancellationToken);
                    _logger.LogDebug("Accepted connection from {EndPoint}.", socket.RemoteEndPoint.GetIP4EndPoint());
                    _connectionMonitor.AddConnection(socket);
                }
            }
            catch(SocketException exception) when(exception.SocketErrorCode == SocketError.AddressAlreadyInUse)
            {
                // Reports Starting, then PortInUse, then Stopped. Each final status reaches
                // StatusChanged subscribers.
                SetStatus(HostingStatus.PortInUse);
            }
            catch(SocketException exception) when(exception.SocketErrorCode == SocketError.AddressNotAvailable)
            {
                // The bound address is not a local address.
                SetStatus(HostingStatus.AddressMismatch);
            }
            catch(SocketException exception) when(exception.SocketErrorCode == SocketError.InvalidArgument && running)
            {
                // InvalidArgument, such as IP address becoming unavailable, raised during AcceptAsync.
                _logger.LogWarning("Stopping peer listening due to network failure.");
            }
            catch(OperationCanceledException)
            {
            }
            catch(Exception exception)
            {
                // Any other failure is logged as critical before the final Stopped.
                _logger.LogAndReportCritical(exception, "Unexpected exception listening for socket connections.");
                SetStatus(HostingStatus.UnknownFailure);
            }
            finally
            {
                // Stopped is always the last status of a run. HostService waits for it before
                // performing a deferred restart.
                SetStatus(HostingStatus.Stopped);
                _connectionMonitor.Stop();
            }
        }
        finally
        {
            serverSocket?.Dispose();
        }
    }

    private void SetStatus(HostingStatus status)
    {
        if(_status != status)
        {
            _status = status;
            // Raised on the loop thread while RunAsync is running, so subscribers delay the
            // listener until they return.
            StatusChanged?.Invoke(status);
        }
    }

    private async Task WaitForAddressAsync(CancellationToken cancellationToken)
    {
        // Doubles from 50 ms. The totals go 50, 150, 350, 750, 1550, 3150, 6350 and 12750. The
        // next 12800 ms delay brings the total to 25550, which is the worst case. The loop exits
        // sooner once an address appears or the network is reported unavailable.
        int delay = 50;
        int totalDelay = 0;

        while(totalDelay < MaxAddressDelayMilliseconds && _communicationStatus.IsNetworkAvailable && _communicationStatus.LocalIPAddresses.Count == 0)
        {
            await _taskStatics.Delay(delay, cancellationToken);
            totalDelay += delay;
            delay *= 2;
        }
    }
}
