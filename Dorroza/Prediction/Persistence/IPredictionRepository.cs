/*
 * Persistent store for durations and items: add, update, and load operations, delete by id for
 * durations, and a stored last-updated time for each kind. DurationService writes here before
 * touching its cache and reads the stored time to choose between a full and an incremental
 * refresh.
 */
using Dorroza.Persistence;
using Dorroza.Prediction.Site;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System;

namespace Dorroza.Prediction.Persistence;

internal interface IPredictionRepository : IRepository
{
    Task AddDurationAsync(Duration duration, CancellationToken cancellationToken);

    Task AddItemAsync(Item item, CancellationToken cancellationToken);

    Task DeleteDurationAsync(Guid id, CancellationToken cancellationToken);

    Task<List<Duration>> GetDurationsAsync(CancellationToken cancellationToken);

    Task<DateTimeOffset?> GetDurationsLastUpdatedAsync(CancellationToken cancellationToken);

    Task<List<Item>> GetItemsAsync(CancellationToken cancellationToken);

    Task<DateTimeOffset?> GetItemsLastUpdatedAsync(CancellationToken cancellationToken);

    Task SetDurationsLastUpdatedAsync(DateTimeOffset time);

    Task SetItemsLastUpdatedAsync(DateTimeOffset time);

    Task UpdateDurationAsync(Duration duration, CancellationToken cancellationToken);

    Task UpdateItemAsync(Item item, CancellationToken cancellationToken);
}
