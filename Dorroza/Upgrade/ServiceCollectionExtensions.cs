/*
 * Registers the upgrade services as singletons. The enableAutoUpgrade argument is stored inverted
 * as AutoUpgradeDisabled.
 */
using Dorroza.Upgrade.Server;

namespace Dorroza.Upgrade;

public static class ServiceCollectionExtensions
{
	public static IServiceCollection AddUpgradeServices(this IServiceCollection services, bool enableAutoUpgrade = true)
	{
		// IUpgradeStatus and IUpgradeService resolve to the one UpgradeService registered as
		// IUpgradeServiceInternal, so status queries, commands and internal calls all see the same
		// active upgrade.
		services.AddSingleton<IUpgradeStatus>(i => i.GetRequiredService<IUpgradeServiceInternal>());
		services.AddSingleton<IUpgradeService>(i => i.GetRequiredService<IUpgradeServiceInternal>());
		services.AddSingleton<IUpgradeServiceInternal, UpgradeService>();
		services.AddSingleton<IUpgradesServiceClient, UpgradesServiceClient>();
		services.AddSingleton<IActiveUpgradeFactory, ActiveUpgradeFactory>();
		services.AddSingleton(new UpgradeSettings(!enableAutoUpgrade));
		services.AddSingleton<IRefreshTarget, UpgradeRefreshTarget>();
		services.AddSingleton<Peering.IPeerMonitor, Peering.PeerMonitor>();
		return services;
	}
}
