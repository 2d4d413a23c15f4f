using Dorroza.Application;
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Logging;
using Dorroza.Printing.Peering;
using Dorroza.Printing.Processing.Notifications;
using Dorroza.Threading.Tasks;

namespace Dorroza.Printing.Processing;

/// <summary>
/// A reroute changed on a peer is taken here when it is newer than the one this device holds. When
/// a leader is elected, a follower takes the leader's newer reroutes and sends the leader its own
/// newer ones, which the leader passes on to the other devices.
/// </summary>
internal class ReroutingSynchronizer(
    IPrinterRouter printerRouter,
    IRemoteReroutingComparer comparer,
    IReroutingServiceClient reroutingServiceClient,
    INotificationService notificationService,
    ILeaderService leaderService,
    IDeviceHostConfigProperties hostDevice,
    ITaskStatics taskStatics,
    ILogger<ReroutingSynchronizer> logger) : IReroutingSynchronizer
{
    private readonly IRemoteReroutingComparer _comparer = comparer;
    private readonly int _hostDevice = hostDevice.Number;
    private readonly ILeaderService _leaderService = leaderService;
    private readonly ILogger _logger = logger;
    private readonly INotificationService _notificationService = notificationService;
    private readonly IPrinterRouter _printerRouter = printerRouter;
    private readonly IReroutingServiceClient _reroutingServiceClient = reroutingServiceClient;
    private readonly ITaskStatics _taskStatics = taskStatics;

    public void Initialize()
    {
        _notificationService.Subscribe<RerouteChangedMessage>(message => Run(() => AdoptAsync(message)));
        _notificationService.Subscribe<SynchronizeLeaderRerouteMessage>(message => Run(() => OnSynchronizeLeaderRerouteAsync(message)));
        _leaderService.LeaderChanged += OnLeaderChanged;

        OnLeaderChanged(_leaderService.LeaderDevice);
    }

    /// <summary>
    /// Stores the received reroute when this device has none for its source or an older one, and
    /// tells whether it did.
    /// </summary>
    private async Task<bool> AdoptAsync(RerouteChangedMessage message)
    {
        Rerouting received = new() { Source = message.Source, Target = message.Target, Updated = message.Updated };
        var local = _printerRouter.GetAllReroutes(false).Where(i => i.Source == received.Source).ToList();
        var (_, download) = _comparer.Compare(local, [received]);
        if (download.Count == 0)
            return false;

        _logger.LogDebug("Taking reroute of printer {Source} to {Target} from a peer.", received.Source, received.Target);
        await _printerRouter.AddLocalRoutesAsync(download);
        return true;
    }

    private void OnLeaderChanged(int? leaderDevice)
    {
        if (leaderDevice is int leader && _leaderService.IsLeader == false)
            Run(() => SynchronizeWithLeaderAsync(leader));
    }

    /// <summary>
    /// The leader passes a follower's newer reroute on to every other device.
    /// </summary>
    private async Task OnSynchronizeLeaderRerouteAsync(SynchronizeLeaderRerouteMessage message)
    {
        if (_leaderService.IsLeader != true || !await AdoptAsync(message))
            return;

        _notificationService.Broadcast(
            new RerouteChangedMessage(message.Source, message.Target, message.Updated),
            SendOptions.None,
            [message.SourceDevice]);
    }

    private void Run(Func<Task> function)
    {
        _taskStatics.Run(async () =>
        {
            try
            {
                await function();
            }
            catch (Exception exception)
            {
                _logger.LogAndReportError(exception, "Failed synchronizing printer reroutes.");
            }
        });
    }

    private async Task SynchronizeWithLeaderAsync(int leader)
    {
        var remote = await _reroutingServiceClient.GetReroutingAsync(leader, CancellationToken.None);
        var (upload, download) = _comparer.Compare(_printerRouter.GetAllReroutes(false), remote);

        if (download.Count > 0)
            await _printerRouter.AddLocalRoutesAsync(download);

        foreach (var rerouting in upload)
        {
            await _notificationService.SendAsync(
                leader,
                new SynchronizeLeaderRerouteMessage(rerouting.Source, rerouting.Target, rerouting.Updated, _hostDevice, leader),
                CancellationToken.None);
        }

        _logger.LogDebug("Synchronized printer reroutes with leader {Leader}: {Download} taken, {Upload} sent.", leader, download.Count, upload.Count);
    }
}
