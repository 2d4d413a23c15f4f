using Dorroza.Communication.Peer;
using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using Dorroza.Registration.Site;

namespace Dorroza.Devices.Peering;

/// <summary>
/// Registers a route handler for registrations request messages.
/// </summary>
/// <param name="deviceService">An <see cref="IDeviceServiceInternal"/> for supplying the registration data.</param>
internal class RegistrationsRouteRegistrar(IDeviceServiceInternal deviceService) : IRouteRegistrar
{
    #region Fields

    private readonly IDeviceServiceInternal _deviceService = deviceService;

    #endregion Fields

    #region Methods

    /// <summary>
    /// Registers the registrations request route with the specified mapper.
    /// </summary>
    /// <param name="mapper">The <see cref="IRouteMapper"/> to register the route with.</param>
    public void Register(IRouteMapper mapper)
    {
        // The route name "registrations" must match the name peers send; the handler passes the
        // caller's updatedSince through unchanged, so a null request is handled by the device
        // service.
        mapper.Map<DateTimeOffset?, RecordsWithTime<Registration.Site.Registration>>("registrations", async (r, c) =>
            await _deviceService.GetRegistrationsAsync(r, c));
    }

    #endregion Methods
}
