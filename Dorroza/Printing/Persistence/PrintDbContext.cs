/*
 * Defines the Entity Framework Core model for the print database: a context with four tables, each
 * keyed on one column, and a design-time factory that builds the same context for the EF tooling.
 * The context passes the name "print" to DeviceDbContext, and the factory reuses that constant, so
 * both paths use the same database.
 */
using Microsoft.EntityFrameworkCore.Design;

using Dorroza.Persistence;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Printing.Persistence;

internal class PrintDbContext : DeviceDbContext
{
    internal const string DatabaseName = "print";

    public PrintDbContext(DbContextOptions<PrintDbContext> options, IServiceProvider serviceProvider) : base(DatabaseName, options, serviceProvider) { }

    internal DbSet<PrinterIdentity> PrinterIdentities { get; set; }
    internal DbSet<PrintingPrintJobInfo> Printing { get; set; }
    internal DbSet<RoutingPrintJobInfo> Routing { get; set; }
    internal DbSet<Rerouting> Rerouting { get; set; }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<PrinterIdentity>(entity =>
        {
            // Keyed on the printer number, so each printer has at most one identity row.
            entity.HasKey(e => e.Printer);
        });

        modelBuilder.Entity<PrintingPrintJobInfo>(entity =>
        {
            entity.HasKey(e => e.Id);
        });

        modelBuilder.Entity<RoutingPrintJobInfo>(entity =>
        {
            entity.HasKey(e => e.Id);
        });

        modelBuilder.Entity<Rerouting>(entity =>
        {
            // Keyed on the source, so each source has at most one rerouting row.
            entity.HasKey(e => e.Source);
        });
    }
}

public class PrintDbContextFactory : IDesignTimeDbContextFactory<PrintDbContext>
{
    PrintDbContext IDesignTimeDbContextFactory<PrintDbContext>.CreateDbContext(string[] args)
    {
        var (options, serviceProvider) = DesignTimeDbContextFactoryHelper.Initialize<PrintDbContext>(PrintDbContext.DatabaseName);
        return new PrintDbContext(options, serviceProvider);
    }
}
