/*
 * Exposes the settings lookup to peers: Register maps the "settings" route so that each incoming
 * SettingsRequest is answered by the settings service for the sending device.
 */
using Dorroza.Communication.Peer.Hosting.Sockets.Routing;
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Peering;

internal class SettingsRouteRegistrar : IRouteRegistrar
{
	private readonly ISettingsServiceInternal _service;

	public SettingsRouteRegistrar(ISettingsServiceInternal service)
	{
		_service = service;
	}

	public void Register(IRouteMapper mapper)
	{
		mapper.Map<SettingsRequest, SettingsResult>(
			"settings",
			async (request, source, _) => await _service.GetSettingsAsync(request, source.Device!));
	}
}
