/*
 * Registers the make station's providers and current-station holder as singletons, so every
 * consumer shares one instance of each; the same collection is returned so registrations can be
 * chained.
 */
using Dorroza.Shell.Stations.Make.Providers;
using Dorroza.Shell.Stations.Make.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Shell.Stations.Make
{
	public static class ServiceCollectionExtensions
	{
		public static IServiceCollection AddMakeServices(this IServiceCollection services)
		{
			services.AddSingleton<IKeyIngredientsProviderFactory, KeyIngredientsProviderFactory>();
			services.AddSingleton<IMakeQueueBacklogCacheProvider, MakeQueueBacklogCacheProvider>();
			services.AddSingleton<IMakeItemsInProgressProvider, MakeItemsInProgressProvider>();
			services.AddSingleton<IMakeItemsReleasedProvider, MakeItemsReleasedProvider>();
			services.AddSingleton<ICurrentMakeStation, CurrentMakeStation>();

			return services;
		}
	}
}
