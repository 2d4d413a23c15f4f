/*
 * Registers state persistence as singletons: the repository, a singleton factory for its database
 * context, the event converter, and the command upgrade chain with its version provider, two
 * upgrades and name-migration registry.
 */
using Dorroza.State.Persistence.Conversion;
using Dorroza.State.Persistence.Conversion.Upgrades;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.State.Persistence
{
   public static class ServiceCollectionExtensions
   {
      public static IServiceCollection AddStatePersistence(this IServiceCollection services)
      {
         services.AddSingleton<IStateRepository, StateRepository>();
         services.AddDbContextFactory<StateDbContext>(lifetime: ServiceLifetime.Singleton);

         services.AddSingleton<IEventConverter, EventConverter>();

         services.AddSingleton<ICommandUpgrader, CommandUpgrader>();
         services.AddSingleton<ICommandVersionProvider, CommandVersionProvider>();
         // Both upgrades share one interface, so resolving IEnumerable<ICommandUpgrade> yields
         // both in registration order.
         services.AddSingleton<ICommandUpgrade, DayPartSet3Upgrade>();
         services.AddSingleton<ICommandUpgrade, StationUpdate3Upgrade>();
         services.AddSingleton<ICommandNameMigrationRegistry, CommandNameMigrationRegistry>();

         return services;
      }
   }
}
