using Dorroza.Data;
using Dorroza.Ordering.Persistence;

namespace Dorroza.Ordering.AdvanceOrders;

/// <summary>
/// Purges stored advance orders whose requested time lies before the purge time.
/// </summary>
internal class AdvanceOrderPurger(IOrderingRepository repository) : IPurgeTarget
{
    private readonly IOrderingRepository _repository = repository;

    /// <inheritdoc />
    public async Task PurgeAsync(DateTimeOffset deletedBefore, PurgeContext context, CancellationToken cancellationToken)
    {
        // The first offset advance comes before the ordering service creates the database.
        await _repository.InitializeAsync(cancellationToken);
        await _repository.DeleteAdvanceOrdersBeforeAsync(deletedBefore, cancellationToken);
    }
}
