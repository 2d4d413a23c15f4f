/*
 * Builds context options for design-time tooling that point at the same database path the
 * application uses, with a minimal service provider holding only the directory service. The
 * provider is returned with the options so a DeviceDbContext subclass can resolve
 * IApplicationDirectories in its constructor.
 */
using Dorroza.Application;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Persistence;

public static class DesignTimeDbContextFactoryHelper
{
    public static (DbContextOptions<T>, IServiceProvider serviceProvider) Initialize<T>(string name)
        where T : DbContext
    {
        var optionsBuilder = new DbContextOptionsBuilder<T>();
        var serviceProvider = CreateServiceProvider();
        var applicationDirectories = serviceProvider.GetRequiredService<IApplicationDirectories>();

        DeviceDbContext.Initialize(name, optionsBuilder, applicationDirectories);

        return (
            optionsBuilder.Options,
            serviceProvider
        );
    }

    private static ServiceProvider CreateServiceProvider()
    {
        var services = new ServiceCollection();

        services.AddSingleton<IApplicationDirectories, ApplicationDirectories>();

        return services.BuildServiceProvider();
    }
}
