/*
 * Finishes an order item from a scan. It drives each of the item's make items through release,
 * start and finish, in that order, through the state client. An empty make-item list is reported
 * as the item already being finished.
 */
namespace Dorroza.Shell.Handlers.Scanning.Processing;

using Dorroza.Printing.Templates.Elements;
using Dorroza.State;

internal class FinishItemProcessor(
    IScanStateClient stateClient,
    ILogger<FinishItemProcessor> logger)
    : IScanProcessor {
    private IScanStateClient _stateClient = stateClient;

    private ILogger<FinishItemProcessor> _logger = logger;

    public QRCodeFunction Function => QRCodeFunction.FinishItem;

    public async Task<ScanResult> ProcessAsync(ScanContext context) {
        if (context.Order.IsFinished) {
            return new ScanResult(ScanResultStatus.Warning, Resources.OrderIsFinished);
        }

        var makeItems = _stateClient.GetMakeItems(context.OrderItem);
        if (makeItems.Count == 0) {
            _logger.LogInformation("QR code item already finished");
            return new ScanResult(ScanResultStatus.Warning, Resources.ItemAlreadyFinished);
        }

        // The first non-success result is returned at once, so earlier make items stay finished
        // while later ones are not touched.
        foreach(var makeItem in makeItems) {
            var release = await _stateClient.ReleaseItemAsync(makeItem);
            if (release.Status != ScanResultStatus.Success) {
                return release;
            }

            var start = await _stateClient.StartItemAsync(makeItem);
            if (start.Status != ScanResultStatus.Success) {
                return start;
            }

            var finish = await _stateClient.FinishItemAsync(makeItem);
            if (finish.Status != ScanResultStatus.Success) {
                return finish;
            }
        }

        return new ScanResult(ScanResultStatus.Success, Resources.ItemFinished);
    }
}
