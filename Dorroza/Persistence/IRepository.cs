/*
 * Lifecycle operations a device database repository exposes: create or migrate, delete, and
 * release connections.
 */
namespace Dorroza.Persistence;

public interface IRepository
{
    Task<bool> EnsureDatabaseDeletedAsync(CancellationToken cancellationToken);
    Task InitializeAsync(CancellationToken cancellationToken);
    Task TerminateAsync();
}
