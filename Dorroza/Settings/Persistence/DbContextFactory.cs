/*
 * Adapts EF Core's IDbContextFactory<SettingsDbContext> to the project's IDbContextFactory, so
 * each call returns a new SettingsDbContext typed as IDbContext, which the caller then owns and
 * disposes.
 */
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Settings.Persistence
{
    internal class DbContextFactory : IDbContextFactory
    {
        private readonly IDbContextFactory<SettingsDbContext> _dbContextFactory;

        public DbContextFactory(IDbContextFactory<SettingsDbContext> dbContextFactory)
        {
            _dbContextFactory = dbContextFactory;
        }

        public async Task<IDbContext> CreateDbContextAsync(CancellationToken cancellationToken = default)
        {
            return await _dbContextFactory.CreateDbContextAsync(cancellationToken);
        }
    }
}
