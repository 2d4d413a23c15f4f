using Dorroza.Persistence;
using Dorroza.Prediction.Site;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Prediction.Persistence
{
    /// <summary>
    /// Provides data access operations for managing prediction durations, items and their last-updated timestamps in the application's database.
    /// </summary>
    /// <remarks>This repository exposes methods for querying, creating, updating, and deleting durations and
    /// items. It is designed for asynchronous data access and is typically used as part of a service layer.</remarks>
    internal class PredictionRepository : Repository<PredictionDbContext>, IPredictionRepository
    {
        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the PredictionRepository class using the specified database context factory and service provider.
        /// </summary>
        /// <param name="contextFactory">The factory used to create instances of the database context for Prediction operations. Cannot be null.</param>
        /// <param name="serviceProvider">The service provider used to resolve additional dependencies for the repository. Cannot be null.</param>
        public PredictionRepository(IDbContextFactory<PredictionDbContext> contextFactory, IServiceProvider serviceProvider) : base(contextFactory, serviceProvider)
        {
            // Kept as its own field so each method can create a short-lived context per call
            // instead of sharing one across concurrent requests.
            _contextFactory = contextFactory;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Asynchronously adds a new duration to the prediction context and persists the change to the database.
        /// </summary>
        /// <param name="duration">The duration object to add. Cannot be null.</param>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous operation.</param>
        /// <returns>A task that represents the asynchronous add operation.</returns>
        public async Task AddDurationAsync(Duration duration, CancellationToken cancellationToken)
        {
            // A fresh context per call means the added entity is tracked only here and nothing
            // leaks into other operations.
            using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

            context.Durations.Add(duration);

            await context.SaveChangesAsync(cancellationToken);
        }

        /// <summary>
        /// Asynchronously adds a new item to the database.
        /// </summary>
        /// <param name="item">The item to add. Cannot be null.</param>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous operation.</param>
        /// <returns>A task that represents the asynchronous add operation.</returns>
        public async Task AddItemAsync(Item item, CancellationToken cancellationToken)
        {
            using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

            context.Items.Add(item);

            await context.SaveChangesAsync(cancellationToken);
        }

        /// <summary>
        /// Asynchronously deletes an existing duration from the prediction context and persists the change to the database.
        /// </summary>
        /// <param name="id">The id of the duration to delete.</param>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous operation.</param>
        /// <returns>A task that represents the asynchronous delete operation.</returns>
        public async Task DeleteDurationAsync(Guid id, CancellationToken cancellationToken)
        {
            using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

            // ExecuteDeleteAsync runs the delete directly in the database and bypasses the change
            // tracker, so the following SaveChangesAsync has nothing to write. A missing id
            // deletes zero rows without error.
            await context.Durations
                .Where(i => i.Id == id)
                .ExecuteDeleteAsync(cancellationToken);

            await context.SaveChangesAsync(cancellationToken);
        }

        /// <summary>
        /// Asynchronously retrieves a list of all durations from the data source.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous operation.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains a list of durations retrieved from the data source. The list will be empty if no durations are found.</returns>
        public async Task<List<Duration>> GetDurationsAsync(CancellationToken cancellationToken)
        {
            using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

            // AsNoTracking is used because the context is disposed on return; the returned
            // entities are detached snapshots.
            return await context.Durations
                .AsNoTracking()
                .ToListAsync(cancellationToken);
        }

        /// <summary>
        /// Asynchronously retrieves the timestamp indicating when durations were last updated.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous operation.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the last updated date and time for durations, or null if the information is not available.</returns>
        public async Task<DateTimeOffset?> GetDurationsLastUpdatedAsync(CancellationToken cancellationToken)
        {
            return await GetDateTimeOffsetValueAsync(DurationsLastUpdatedKey, cancellationToken);
        }

        /// <summary>
        /// Asynchronously retrieves a list of all available items.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous operation.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains a list of items.</returns>
        public async Task<List<Item>> GetItemsAsync(CancellationToken cancellationToken)
        {
            using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

            return await context.Items
                .AsNoTracking()
                .ToListAsync(cancellationToken);
        }

        /// <summary>
        /// Retrieves the last updated date and time for the collection of items.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous operation.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the last updated date and time for
        /// the items, or null if the information is not available.</returns>
        public async Task<DateTimeOffset?> GetItemsLastUpdatedAsync(CancellationToken cancellationToken)
        {
            return await GetDateTimeOffsetValueAsync(ItemsLastUpdatedKey, cancellationToken);
        }

        /// <summary>
        /// Sets the timestamp indicating when durations were last updated.
        /// </summary>
        /// <param name="time">Last updated date and time for durations.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        public async Task SetDurationsLastUpdatedAsync(DateTimeOffset time)
        {
            await SetDateTimeOffsetValueAsync(DurationsLastUpdatedKey, time);
        }

        /// <summary>
        /// Sets the timestamp indicating when items were last updated.
        /// </summary>
        /// <param name="time">Last updated date and time for items.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        public async Task SetItemsLastUpdatedAsync(DateTimeOffset time)
        {
            await SetDateTimeOffsetValueAsync(ItemsLastUpdatedKey, time);
        }

        /// <summary>
        /// Asynchronously updates an existing duration using the specified duration metadata.
        /// </summary>
        /// <param name="duration">The duration used to update the context. Cannot be null.</param>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous operation.</param>
        /// <returns>A task that represents the asynchronous update operation.</returns>
        public async Task UpdateDurationAsync(Duration duration, CancellationToken cancellationToken)
        {
            using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

            // When the database is unreachable the update is silently skipped, so callers get no
            // error and the duration stays unchanged.
            if (!await context.Database.CanConnectAsync(cancellationToken))
            {
                return;
            }


            // Update marks every property as modified and issues an UPDATE by Id; if no row has
            // that Id, SaveChangesAsync throws a concurrency exception.
            context.Durations.Update(duration);

            await context.SaveChangesAsync(cancellationToken);
        }

        /// <summary>
        /// Updates the specified item in the prediction context.
        /// </summary>
        /// <param name="item">The item to update. Cannot be null.</param>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous operation.</param>
        /// <returns>A task that represents the asynchronous update operation.</returns>
        public async Task UpdateItemAsync(Item item, CancellationToken cancellationToken)
        {
            using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

            // Unlike the duration update there is no connectivity check here, so an unreachable
            // database surfaces as an exception.
            context.Items.Update(item);

            await context.SaveChangesAsync(cancellationToken);
        }

        #endregion

        #region Private Methods

        private async Task<DateTimeOffset?> GetDateTimeOffsetValueAsync(string key, CancellationToken cancellationToken)
        {
            var pair = await GetKeyValuePairAsync(key, cancellationToken);
            // A missing key yields null. A stored value that is not a valid date string makes
            // Parse throw rather than return null.
            return pair == null ? null : DateTimeOffset.Parse(pair.Value);
        }

        private async Task<KeyValuePair?> GetKeyValuePairAsync(string key, CancellationToken cancellationToken)
        {
            using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

            return await context.Properties.SingleOrDefaultAsync(i => i.Key == key, cancellationToken);
        }

        private async Task SetDateTimeOffsetValueAsync(string key, DateTimeOffset value)
        {
            // The round-trip "o" format keeps the offset and full precision, e.g. 2:30 pm at
            // +01:00 is written with "+01:00" and parses back to the same instant and offset.
            await SetKeyValuePairAsync(key, value.ToString("o"));
        }

        private async Task SetKeyValuePairAsync(string key, string value)
        {
            // No cancellation token is accepted here, so the read and save cannot be cancelled by
            // the caller.
            using var context = await _contextFactory.CreateDbContextAsync();

            // Read-then-write is not atomic: two callers setting a new key at once can both see
            // null and the second insert fails on the primary key.
            var pair = await context.Properties.SingleOrDefaultAsync(i => i.Key == key);

            if (pair == null)
            {
                pair = new KeyValuePair()
                {
                    Key = key,
                    Value = value,
                };

                context.Properties.Add(pair);

            }
            else
            {
                // The pair is tracked by this context, so assigning Value is enough for
                // SaveChangesAsync to write the change.
                pair.Value = value;
            }

            await context.SaveChangesAsync();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Asynchronously deletes the specified items from the prediction context and persists the change to the database.
        /// </summary>
        /// <param name="items">The list of items to delete. Cannot be null.</param>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous operation.</param>
        /// <returns>A task that represents the asynchronous delete operation.</returns>
        public async Task DeleteItemsAsync(List<Item> items, CancellationToken cancellationToken)
        {
            using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);

            // As with duration updates, an unreachable database makes this return without deleting
            // anything or reporting an error.
            if (!await context.Database.CanConnectAsync(cancellationToken))
            {
                return;
            }

            // RemoveRange attaches the given items as deleted by key; an empty list saves nothing,
            // and ids not in the database cause a concurrency exception on save.
            context.Items.RemoveRange(items);

            await context.SaveChangesAsync(cancellationToken);
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// These strings are the stored keys in the Properties table; renaming them orphans
        /// timestamps already saved on devices.
        /// </summary>
        private const string DurationsLastUpdatedKey = "DurationsLastUpdated";

        private const string ItemsLastUpdatedKey = "ItemsLastUpdated";

        private readonly IDbContextFactory<PredictionDbContext> _contextFactory;

        #endregion
    }
}
