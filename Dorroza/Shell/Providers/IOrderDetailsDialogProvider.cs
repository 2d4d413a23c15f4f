namespace Dorroza.Shell.Providers;

/// <summary>
/// Opens the details dialog of an order.
/// </summary>
internal interface IOrderDetailsDialogProvider
{
    Task OpenAsync(Guid id);
}
