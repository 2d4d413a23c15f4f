using Dorroza.Communication.Peer;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Registration.Site;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Devices.Peering;

/// <summary>
/// Implements a service client for registrations data related peering messages.
/// </summary>
/// <param name="serviceProvider">An <see cref="IServiceProvider"/> for resolving child dependencies.</param>
internal class RegistrationsServiceClient(IServiceProvider serviceProvider) : IRegistrationsServiceClient
{
    #region Fields

    private readonly IServiceProvider _serviceProvider = serviceProvider;
    #endregion Fields

    #region Methods

    /// <summary>
    /// Requests latest data for the specified device.
    /// </summary>
    /// <param name="device">Device number.</param>
    /// <param name="updatedSince">The latest record update from the target device.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/>, yielding a <see cref="RecordsWithTime{T}"/> of <see cref="Registration"/>.</returns>
    public async Task<RecordsWithTime<Registration.Site.Registration>> GetRegistrationsAsync(int device, DateTimeOffset? updatedSince, CancellationToken cancellationToken)
    {
        // The peer service is resolved per call rather than injected, which avoids holding it from
        // construction; passing true asks for a reply.
        var message = await _serviceProvider.GetRequiredService<IPeerService>()
            .SendMessageAsync<DateTimeOffset?, RecordsWithTime<Registration.Site.Registration>>
                (device, "registrations", updatedSince, true, cancellationToken);

        // Only the reply payload is returned; message metadata is discarded here.
        return message.Reply;
    }

    #endregion Methods
}
