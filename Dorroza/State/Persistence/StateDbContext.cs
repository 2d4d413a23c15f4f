/*
 * Maps events and string properties to the database named "state", passing that name and the
 * service provider to the shared device context base.
 */
using Dorroza.Persistence;
using Microsoft.EntityFrameworkCore;
using System;

namespace Dorroza.State.Persistence
{
   internal class StateDbContext : DeviceDbContext
   {
      internal const string DatabaseName = "state";

      public StateDbContext(DbContextOptions<StateDbContext> options, IServiceProvider serviceProvider) : base(DatabaseName, options, serviceProvider) { }

      public DbSet<EventInfo> Events { get; set; }
      public DbSet<KeyValuePair> Properties { get; set; }

      protected override void OnModelCreating(ModelBuilder modelBuilder)
      {
         modelBuilder.Entity<EventInfo>(entity =>
         {
            entity.HasKey(e => e.Id);
            entity.Property(e => e.Id).ValueGeneratedOnAdd();
            entity.Property(e => e.CommandVersion).HasDefaultValue(1);
            // A device's sequence number may be stored once, so inserting a second event with the
            // same (Device, Sequence) pair fails.
            entity.HasIndex(e => new { e.Device, e.Sequence }).IsUnique(true);
         });

         modelBuilder.Entity<KeyValuePair>(entity =>
         {
            // Properties are found and replaced by key.
            entity.HasKey(e => e.Key);
         });
      }
   }
}
