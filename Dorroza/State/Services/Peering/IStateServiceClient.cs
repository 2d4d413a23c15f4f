/*
 * Client contract for fetching a peer device's state; the result may be null.
 */
#nullable enable
namespace Dorroza.State.Services.Peering;

internal interface IStateServiceClient
{
    Task<DeviceState?> GetStateAsync(
        int device,
        CancellationToken cancellationToken);
}
