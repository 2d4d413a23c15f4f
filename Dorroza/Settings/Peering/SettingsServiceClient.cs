/*
 * Sends a SettingsRequest to another peer and returns the reply from the peer's answer. It is the
 * calling side of the "settings" route that SettingsRouteRegistrar maps.
 */
using Dorroza.Communication.Peer.Peering;
using Dorroza.Settings.Site;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Settings.Peering;

internal class SettingsServiceClient : ISettingsServiceClient
{
	/// <summary>
	/// Must equal the route name that SettingsRouteRegistrar maps for the same request and result
	/// types.
	/// </summary>
	private const string ServiceName = "settings";
	private readonly IServiceProvider _serviceProvider;

	public SettingsServiceClient(IServiceProvider serviceProvider)
	{
		_serviceProvider = serviceProvider;
	}

	public async Task<SettingsResult> GetSettingsAsync(int peer, SettingsRequest request, CancellationToken cancellationToken)
	{
		// The peer service is looked up from the provider on every call, not held in a field.
		var peerService = _serviceProvider.GetRequiredService<IPeerService>();
		var result = await peerService.SendMessageAsync<SettingsRequest, SettingsResult>(peer, ServiceName, request, false, cancellationToken);
		return result.Reply;
	}
}
