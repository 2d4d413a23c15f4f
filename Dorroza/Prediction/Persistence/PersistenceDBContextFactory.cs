using Dorroza.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;

namespace Dorroza.Prediction.Persistence
{
    /// <summary>
    /// Provides a factory for creating instances of <see cref="PredictionDbContext"/> for use with Entity Framework Core design-time tools such as the dotnet-ef command line tool.
    /// </summary>
    /// <remarks>The factory enables EF Core design-time tools to discover and instantiate the <see cref="PredictionDbContext"/> without requiring application-specific <see cref="System.IServiceProvider"/> instances. This is necessary for migrations, scaffolding, and other design-time operations. The factory is typically used automatically by EF Core tooling during development and does not need to be used directly in application code.</remarks>
    public class PersistenceDBContextFactory : IDesignTimeDbContextFactory<PredictionDbContext>
    {
        /// <inheritdoc/>
        PredictionDbContext IDesignTimeDbContextFactory<PredictionDbContext>.CreateDbContext(string[]? args)
        {
            (var options, var serviceProvider) = DesignTimeDbContextFactoryHelper.Initialize<PredictionDbContext>(PredictionDbContext.DatabaseName);

            // The options and service provider come from the shared design-time helper, bound to
            // the same database name the runtime context passes to its base, so migrations target
            // that database.
            return new PredictionDbContext(options, serviceProvider);
        }
    }
}
