using Microsoft.Extensions.Logging;
using Dorroza.Communication.Server;

namespace Dorroza.Shell.Services;

/// <summary>
///     Factory for creating <see cref="ActivationCodeDialogService"/> instances.
/// </summary>
internal class ActivationCodeDialogServiceFactory : IActivationCodeDialogServiceFactory
{
    private readonly ILogger<ActivationCodeDialogService> _logger;
    private readonly IServerCommunication _serverCommunication;
    private readonly IDelayService _delayService;
    private readonly ITimeProvider _timeProvider;

    /// <summary>
    ///     Initializes a new instance of the <see cref="ActivationCodeDialogServiceFactory"/> class with the specified server communication and logger factory.
    /// </summary>
    /// <param name="serverCommunication">
    ///     The <see cref="IServerCommunication"/> instance.
    /// </param>
    /// <param name="logger">
    ///     The <see cref="ILogger"/> instance.
    /// </param>
    public ActivationCodeDialogServiceFactory(IServerCommunication serverCommunication, ILogger<ActivationCodeDialogService> logger, IDelayService delayService, ITimeProvider timeProvider)
    {
        _serverCommunication = serverCommunication;
        _logger = logger;
        _delayService = delayService;
        _timeProvider = timeProvider;
    }

    /// <inheritdoc />
    public IActivationCodeDialogService Create()
    {
        // Each call builds a fresh dialog service sharing the same server, logger, delay and time
        // dependencies; the caller owns and disposes it.
        return new ActivationCodeDialogService(_serverCommunication, _logger, _delayService, _timeProvider);
    }
}
