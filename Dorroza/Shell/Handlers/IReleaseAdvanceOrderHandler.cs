namespace Dorroza.Shell.Handlers;

/// <summary>
/// Releases an advance order to the kitchen.
/// </summary>
internal interface IReleaseAdvanceOrderHandler
{
    Task ExecuteAsync(Guid orderId);
}
