using Dorroza.Application;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Persistence;

public abstract class DeviceDbContext : DbContext
{
    private readonly IApplicationDirectories _applicationDirectories;
    private readonly string _name;
    private readonly IServiceProvider _serviceProvider;

    protected DeviceDbContext(
        string name,
        DbContextOptions options,
        IServiceProvider serviceProvider
    )
        : base(options)
    {
        // The provider must have IApplicationDirectories registered, or construction throws.
        _applicationDirectories = serviceProvider.GetRequiredService<IApplicationDirectories>();
        _name = name;
        _serviceProvider = serviceProvider;
    }

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        Initialize(_name, optionsBuilder, _applicationDirectories);
    }

    internal static void Initialize(
        string name,
        DbContextOptionsBuilder optionsBuilder,
        IApplicationDirectories applicationDirectories
    )
    {
        var path = GetPath(name, applicationDirectories);

        // PRAGMAs need to be set each time a new connection to the database is
        // established.
        optionsBuilder
            .UseSqlite($"Data Source={path}")
            .AddInterceptors(new SqlitePragmaInterceptor());
    }

    private static string GetDataDirectory(IApplicationDirectories applicationDirectories)
    {
        var dataDirectory = applicationDirectories.GetDatabase();

        // Resolving a path creates the database directory if absent, so callers can open or create
        // the file right away.
        if (!Directory.Exists(dataDirectory))
            Directory.CreateDirectory(dataDirectory);

        return dataDirectory;
    }

    internal static string GetPath(string name, IApplicationDirectories applicationDirectories)
    {
        // For name "device" this yields device.db inside the database directory.
        return Path.Combine(GetDataDirectory(applicationDirectories), name + ".db");
    }
}
