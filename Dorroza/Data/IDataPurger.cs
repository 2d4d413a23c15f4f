namespace Dorroza.Data;

/// <summary>
/// Purges deleted records across all services.
/// </summary>
public interface IDataPurger
{
    #region Methods

    /// <summary>
    /// Purges deleted records.
    /// </summary>
    /// <param name="deletedBefore">The time before which all marked-deleted records should be purged.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> for cancelling the asynchronous operation.</param>
    /// <returns>An awaitable <see cref="Task"/>.</returns>
    Task PurgeAsync(DateTimeOffset deletedBefore, CancellationToken cancellationToken);

    #endregion Methods
}
