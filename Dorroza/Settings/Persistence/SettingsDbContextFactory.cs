/*
 * Lets EF Core design-time tools build a SettingsDbContext for the settings database without the
 * app's normal startup.
 */
using Dorroza.Persistence;
using Microsoft.EntityFrameworkCore.Design;

namespace Dorroza.Settings.Persistence;

public class SettingsDbContextFactory : IDesignTimeDbContextFactory<SettingsDbContext>
{
    SettingsDbContext IDesignTimeDbContextFactory<SettingsDbContext>.CreateDbContext(string[] args)
    {
        // The helper returns both the options and the service provider that the context's
        // constructor needs.
        var (options, serviceProvider) = DesignTimeDbContextFactoryHelper.Initialize<SettingsDbContext>(SettingsDbContext.DatabaseName);
        return new SettingsDbContext(options, serviceProvider);
    }
}
