/*
 * Minimal Entity Framework Core context offering typed DbSet access and async saving.
 */
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Settings.Persistence;

internal interface IDbContext : IDisposable
{
    DbSet<TSetting> Set<TSetting>() where TSetting : class;
    Task<int> SaveChangesAsync(CancellationToken cancellationToken);
}
