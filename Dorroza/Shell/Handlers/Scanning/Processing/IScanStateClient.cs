using Dorroza.State;

namespace Dorroza.Shell.Handlers.Scanning.Processing;

/// <summary>
/// The state changes that scans make.
/// </summary>
internal interface IScanStateClient
{
    IExpoItem? GetExpoItem(IOrderItem item);
    List<IMakeItem> GetMakeItems(IOrderItem item);
    Task<ScanResult> ApproveItemAsync(IExpoItem expoItem);
    Task<ScanResult> ReleaseItemAsync(IMakeItem makeItem);
    Task<ScanResult> StartItemAsync(IMakeItem makeItem);
    Task<ScanResult> FinishItemAsync(IMakeItem makeItem);
    Task<ScanResult> FinishOrderAsync(IExpoOrder expoOrder);
    Task<ScanResult> FulfillOrderAsync(IFulfillmentOrder fulfillmentOrder);
    Task<ScanResult> ReadyOrderAsync(IOrder order);
}
