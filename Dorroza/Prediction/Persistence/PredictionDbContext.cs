using Dorroza.Persistence;
using Dorroza.Prediction.Site;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Prediction.Persistence
{
    /// <summary>
    /// Represents the database context used for accessing and managing application data related to predictions.
    /// </summary>
    /// <remarks>Use this context to interact with the underlying database, including querying, adding, updating,
    /// or deleting entities. The context is typically registered as a service and injected into repository or service
    /// classes. This class inherits from DeviceDbContext.</remarks>
    internal class PredictionDbContext : DeviceDbContext
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the database set containing all durations associated with the current context.
        /// </summary>
        public DbSet<Duration> Durations { get; set; }

        /// <summary>
        /// Gets or sets the collection of items associated with the current database context.
        /// </summary>
        public DbSet<Item> Items { get; set; }

        /// <summary>
        /// Gets or sets the collection of key-value pairs associated with the current database context.
        /// </summary>
        public DbSet<KeyValuePair> Properties { get; set; }

        #endregion

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the PredictionDbContext class using the specified database options.
        /// </summary>
        /// <remarks>This constructor passes the database name, the specified database options and the service
        /// provider to the base context class.</remarks>
        /// <param name="options">The options used to configure the database context, including connection string and provider settings.</param>
        /// <param name="serviceProvider">The service provider used to resolve services for the database context.</param>
        public PredictionDbContext(DbContextOptions<PredictionDbContext> options, IServiceProvider serviceProvider) : base(DatabaseName, options, serviceProvider)
        {
        }

        #endregion

        #region Internal Fields

        /// <summary>
        /// Passed to the base context and to the design-time factory; changing it points both at a
        /// different database.
        /// </summary>
        internal const string DatabaseName = "prediction";

        #endregion

        #region Protected Methods

        /// <summary>
        /// Configures the entity models and their relationships for the context by defining entity type mappings and
        /// constraints.
        /// </summary>
        /// <remarks>This method is invoked by Entity Framework Core during context initialization. Changes to the
        /// model configuration require applying a migration to update the underlying database schema.</remarks>
        /// <param name="modelBuilder">The ModelBuilder instance used to configure the entity type mappings and relationships for the context.</param>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Duration>(entity =>
            {
                entity.HasKey(e => e.Id);

                // Duration.Item is a foreign key to Item.Id with no navigation properties, so a
                // Duration cannot be saved for an Item id that is not stored, and removing an Item
                // that still has Durations follows the default delete behaviour for this
                // relationship.
                entity.HasOne<Item>()
                    .WithMany()
                    .HasForeignKey(e => e.Item);
            });

            modelBuilder.Entity<Item>(entity =>
            {
                entity.HasKey(e => e.Id);
            });

            // Key is the primary key, so each property name maps to at most one row; this is what
            // lets SingleOrDefault lookups by key return one row.
            modelBuilder.Entity<KeyValuePair>(entity =>
            {
                entity.HasKey(e => e.Key);
            });

        }

        #endregion
    }
}
