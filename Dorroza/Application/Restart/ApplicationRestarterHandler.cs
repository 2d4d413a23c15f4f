using Dorroza.Communication.Peer.Notifications;
using Dorroza.Communication.Server;
using Dorroza.Logging;
using Dorroza.Site;

namespace Dorroza.Application.Restart;

/// <summary>
/// Handles restart requests. A request from the server names one device: that device restarts and
/// any other device relays it there. A request from the leader is always for this device.
/// </summary>
internal class ApplicationRestarterHandler(
    IServerCommunication serverCommunication,
    INotificationService notificationService,
    IApplicationRestarterFactory applicationRestarterFactory,
    IDeviceHostConfigProperties hostDevice,
    ILogger<ApplicationRestarterHandler> logger) : IApplicationRestarterHandler
{
    private CancellationToken _cancellationToken = new(true);

    public void Initialize(CancellationToken cancellationToken)
    {
        _cancellationToken = cancellationToken;
        serverCommunication.SubscribeNotification<RestartDeviceMessage>(Server_RestartDevice);
        notificationService.Subscribe<RestartDeviceMessage>(Leader_RestartDevice);
    }

    /// <summary>
    /// The subscriptions cannot be removed, so requests arriving after this are ignored.
    /// </summary>
    public void Terminate() => _cancellationToken = new(true);

    private void Leader_RestartDevice(RestartDeviceMessage message)
    {
        logger.LogInformation("Received request from leader to restart.");
        Restart();
    }

    private void Restart()
    {
        if (_cancellationToken.IsCancellationRequested)
            return;

        applicationRestarterFactory.Create().RestartAsync().ContinueWith(
            task => logger.LogAndReportError(task.Exception, "Unexpected error restarting application."),
            TaskContinuationOptions.OnlyOnFaulted);
    }

    private void Server_RestartDevice(RestartDeviceMessage message)
    {
        if (message.Device == hostDevice.Number)
        {
            logger.LogInformation("Received request from server to restart.");
            Restart();
            return;
        }

        logger.LogInformation("Received request from server to restart {Device}.", message.Device);
        notificationService.SendAsync(message.Device, message, CancellationToken.None);
    }
}
