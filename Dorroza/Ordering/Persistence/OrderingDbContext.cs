/*
 * Entity Framework Core context for the database named by DatabaseName, exposing advance orders
 * and orders as tables. The DeviceDbContext base receives that name along with the options and
 * service provider. OnModelCreating keys both entities by Id. OrderingDbContextFactory lets EF
 * Core design-time tools build the context, taking its options and provider from
 * DesignTimeDbContextFactoryHelper.
 */
using Dorroza.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using System;

namespace Dorroza.Ordering.Persistence;

internal class OrderingDbContext(DbContextOptions<OrderingDbContext> options, IServiceProvider serviceProvider)
                                : DeviceDbContext(DatabaseName, options, serviceProvider)
{
    internal const string DatabaseName = "ordering";
    public DbSet<AdvanceOrderInfo> AdvanceOrders { get; set; }
    public DbSet<OrderInfo> Orders { get; set; }
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<AdvanceOrderInfo>(entity =>
        {
            entity.HasKey(e => e.Id);
            // Status is stored as the enum member's name rather than its number. It is indexed so
            // that lookups by status need not scan the table.
            entity.Property(e => e.Status).HasConversion<string>();
            entity.HasIndex(e => e.Status);
        });
        modelBuilder.Entity<OrderInfo>(entity =>
        {
            entity.HasKey(e => e.Id);
        });
    }
}


public class OrderingDbContextFactory : IDesignTimeDbContextFactory<OrderingDbContext>
{
    OrderingDbContext IDesignTimeDbContextFactory<OrderingDbContext>.CreateDbContext(string[] args)
    {
        (var options, var serviceProvider) = DesignTimeDbContextFactoryHelper.Initialize<OrderingDbContext>(OrderingDbContext.DatabaseName);
        return new OrderingDbContext(options, serviceProvider);
    }
}
