using Dorroza.Site;

namespace Dorroza.Data;

/// <summary>
/// Identifies a type that contains data for purging.
/// </summary>
public interface IPurgeTarget
{
    #region Methods

    /// <summary>
    /// Purges deleted records.
    /// </summary>
    /// <param name="deletedBefore">The time before which all marked-deleted records should be purged.</param>
    /// <param name="context">The <see cref="PurgeContext"/> for the purge operation.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/>.</returns>
    Task PurgeAsync(DateTimeOffset deletedBefore, PurgeContext context, CancellationToken cancellationToken);

    #endregion Methods
}
