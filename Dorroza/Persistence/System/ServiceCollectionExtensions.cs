using Dorroza.Persistence.System.Encryption;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Persistence.System;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Registers the system database, its repository and the encryptor of its secrets, with the
    /// database verifier that the repository runs before migrating.
    /// </summary>
    public static IServiceCollection AddSystemPersistence(this IServiceCollection services)
    {
        services.AddDatabase();
        services.AddDbContextFactory<SystemDbContext>();
        services.AddSingleton<IEncryptor, Encryptor>();
        services.AddSingleton<ISystemRepository, SystemRepository>();

        return services;
    }
}
