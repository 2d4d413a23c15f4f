/*
 * Creates IDbContext instances asynchronously; the cancellation token is optional.
 */
namespace Dorroza.Settings.Persistence;

internal interface IDbContextFactory
{
    Task<IDbContext> CreateDbContextAsync(CancellationToken cancellationToken = default);
}
