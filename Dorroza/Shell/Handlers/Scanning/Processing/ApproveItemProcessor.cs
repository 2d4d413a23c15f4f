/*
 * Handles an approve-item scan by running a fixed sequence of checks and approving the expo item
 * only if all of them pass. The checks cover the order, the item's review status, the expo item,
 * its make status, its expo order and, when required, its station. The first failing check returns
 * a warning or error with a resource message and changes nothing, so the order of checks decides
 * which message the user sees.
 */
namespace Dorroza.Shell.Handlers.Scanning.Processing;

using Resources = Dorroza.Shell.Resources;
using Dorroza.Printing.Templates.Elements;
using Dorroza.Settings;
using Dorroza.Shell.Services;
using Dorroza.State;

internal class ApproveItemProcessor(
    IScanStateClient stateClient,
    ICurrentStation currentStation,
    ISettingsService settingsService,
    ILogger<ApproveItemProcessor> logger)
    : IScanProcessor {
    private IScanStateClient _stateClient = stateClient;
    private ICurrentStation _currentStation = currentStation;
    private ISettingsService _settingsService = settingsService;

    private ILogger<ApproveItemProcessor>
        _logger = logger;

    public QRCodeFunction Function => QRCodeFunction.ApproveItem;

    /// <summary>
    /// Order and OrderItem are used without null checks; for approve-item codes the resolver sets
    /// both before it marks a context valid, and the handler only calls processors for valid
    /// contexts.
    /// </summary>
    public async Task<ScanResult> ProcessAsync(ScanContext context) {
        if (context.Order.IsFinished) {
            return new ScanResult(ScanResultStatus.Warning, Resources.OrderIsFinished);
        }

        var expoItem = _stateClient.GetExpoItem(context.OrderItem);

        // Runs before the expo-item lookup is checked, so an already approved item with no expo
        // item reports already approved rather than not found.
        if (context.OrderItem.OrderItemReview.Status == OrderItemReviewStatus.Approved) {
            _logger.LogInformation("QR code item already approved");
            return new ScanResult(ScanResultStatus.Warning, Resources.ItemAlreadyApproved);
        }

        if (expoItem == null) {
            _logger.LogInformation("QR code expo item not found");
            return new ScanResult(ScanResultStatus.Warning, Resources.ItemNotFound);
        }

        // A make status of Pending means the item has not been started, so approval is refused.
        if (expoItem.MakeStatus == Status.Pending) {
            _logger.LogInformation("QR code expo item not started");
            return new ScanResult(ScanResultStatus.Warning, Resources.ItemNotStarted);
        }

        if (expoItem.ExpoOrder.IsFinished) {
            _logger.LogInformation("QR code expo order finished");
            return new ScanResult(ScanResultStatus.Warning, Resources.OrderIsFinished);
        }

        // A station mismatch is an Error, not a Warning; the station's name is looked up for the
        // message, and an unknown station leaves the name blank in the text.
        if (context.ValidateStation && expoItem.Station != _currentStation.Settings.Number) {
            var station = _settingsService.GetStation(expoItem.Station);
            _logger.LogInformation("QR code expo item not assigned to this station");
            return new ScanResult(ScanResultStatus.Error, string.Format(Resources.ItemIsOnStation, station?.Name));
        }

        // A non-success result from the state client is passed back unchanged; only success is
        // replaced with the ItemApproved message.
        var result = await _stateClient.ApproveItemAsync(expoItem);
        if (result.Status != ScanResultStatus.Success) {
            return result;
        }

        return new ScanResult(ScanResultStatus.Success, Resources.ItemApproved);
    }
}
