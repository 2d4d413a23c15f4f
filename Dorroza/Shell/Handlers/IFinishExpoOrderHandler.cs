using Dorroza.State;

namespace Dorroza.Shell.Handlers;

/// <summary>
/// Finishes an expo order.
/// </summary>
internal interface IFinishExpoOrderHandler
{
    Task<bool> ExecuteAsync(IExpoOrder expoOrder, bool validate);
    Task<bool> ValidateAsync(IExpoOrder expoOrder);
}
