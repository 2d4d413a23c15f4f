using Dorroza.Threading;

namespace Dorroza.Communication.Peer.Hosting.Sockets.Routing;

/// <summary>
///     Represents an object who routes incoming messages.
/// </summary>
internal class MessageRouter : IMessageRouter
{
    private readonly IBackgrounder _backgrounder;

    private readonly IRouteMap _map;

    private readonly IRouteMapper _mapper;

    private readonly IMessageRouterProcessor _processor;

    private readonly List<IRouteRegistrar> _registrars;

    /// <summary>
    ///     Initializes instances of the <see cref="MessageRouter" /> class.
    /// </summary>
    /// <param name="processor">The processor.</param>
    /// <param name="registrars">The route registrars.</param>
    /// <param name="mapper">The route mapper.</param>
    /// <param name="map">The route map.</param>
    /// <param name="backgrounderFactory">The backgrounder factory.</param>
    /// <param name="logger">The logger.</param>
    public MessageRouter(IMessageRouterProcessor processor, IEnumerable<IRouteRegistrar> registrars, IRouteMapper mapper, IRouteMap map, IBackgrounderFactory backgrounderFactory, ILogger<SocketHost> logger)
    {
        _backgrounder = backgrounderFactory.Create(ProcessAsync, logger);
        _map = map;
        _mapper = mapper;
        _processor = processor;
        _registrars = [.. registrars];
    }

    #region IMessageRouter Members

    /// <summary>
    ///     Routes an incoming message.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <returns>
    ///     <see langword="true" /> if the routed event should be raised.
    /// </returns>
    public bool Route(ReceivedMessage message)
    {
        // When the router is not running the message is not queued and true is returned.
        if(!_backgrounder.IsRunning)
        {
            return true;
        }

        if(_processor.Queue(message))
        {
            _backgrounder.Wake();

            return true;
        }

        return false;
    }

    /// <summary>
    ///     Starts the router.
    /// </summary>
    public void Start()
    {
        // Routes are registered on every Start because Stop clears the map.
        foreach(IRouteRegistrar registrar in _registrars)
            registrar.Register(_mapper);

        _backgrounder.Start();
    }

    /// <summary>
    ///     Stops the router.
    /// </summary>
    public void Stop()
    {
        // The background loop is stopped before the map and queue are cleared.
        _backgrounder.Stop();
        _map.Clear();
        _processor.Clear();
    }

    #endregion

    protected async Task<int> ProcessAsync(CancellationToken cancellationToken)
    {
        await _processor.ProcessAsync(cancellationToken);

        // -1 is returned after each pass; the next pass depends on Wake being called when a
        // message is queued.
        return -1;
    }
}
