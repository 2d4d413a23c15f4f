/*
 * Persists print jobs, reroutings and printer identities through an EF Core context backed by
 * SQLite. Each method creates its own short-lived context from the factory and disposes it on
 * return, so no tracked entities carry over between calls. Jobs sit in two tables, a printing
 * queue and a routing queue, and pass through the converter in both directions. The converter
 * serializes the document on the way in and rebuilds it on the way out. Terminate clears the
 * SQLite connection pool.
 */
using Dorroza.Persistence;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Dorroza.Printing.Persistence;

class PrintRepository : Repository<PrintDbContext>, IPrintRepository
{
    private readonly IDbContextFactory<PrintDbContext> _contextFactory;
    private readonly ILogger _logger;
    private readonly IPrintJobConverter _printJobConverter;

    public PrintRepository(IDbContextFactory<PrintDbContext> contextFactory, IPrintJobConverter printJobConverter,
        IServiceProvider serviceProvider, ILogger<PrintRepository> logger) : base(contextFactory, serviceProvider)
    {
        _contextFactory = contextFactory;
        _logger = logger;
        _printJobConverter = printJobConverter;
    }

    public async Task AddPrintAsync(PrintJob printJob)
    {
        var printJobInfo = _printJobConverter.GetPrintJobInfo<PrintingPrintJobInfo>(printJob);
        // Create a new context for print job.
        using var context = await _contextFactory.CreateDbContextAsync();
        // Make sure a print job isn't enqueued twice for printing.
        if (await context.Printing.AnyAsync(p => p.Id == printJobInfo.Id))
        {
            // A duplicate id is logged and skipped rather than thrown, so sending the same job
            // again leaves one row and the call still completes normally.
            _logger.LogWarning("Print job {PrintJobId} already exists in the printing queue. Skipping insert.",
                printJobInfo.Id);
            return;
        }
        // Add the print job to the printing queue.
        context.Printing.Add(printJobInfo);
        await context.SaveChangesAsync();
    }

    public async Task AddRouteAsync(PrintJob printJob)
    {
        var printJobInfo = _printJobConverter.GetPrintJobInfo<RoutingPrintJobInfo>(printJob);
        // Create a new context for print job.
        using var context = await _contextFactory.CreateDbContextAsync();
        // Unlike AddPrintAsync, this method makes no existence check before adding.
        context.Routing.Add(printJobInfo);
        await context.SaveChangesAsync();
    }

    public async Task DeletePrintAsync(Guid id)
    {
        // Create a new context for print job.
        using var context = await _contextFactory.CreateDbContextAsync();
        // FindAsync looks up by primary key. An unknown id returns null, and the delete then does
        // nothing, so deleting the same id twice is allowed.
        var printJob = await context.Printing.FindAsync(id);
        if (printJob != null)
        {
            context.Printing.Remove(printJob);
            await context.SaveChangesAsync();
        }
    }

    public async Task DeleteRouteAsync(Guid id)
    {
        // Create a new context for print job.
        using var context = await _contextFactory.CreateDbContextAsync();
        // Same pattern for the routing table: an unknown id leaves the table unchanged.
        var printJob = await context.Routing.FindAsync(id);
        if (printJob != null)
        {
            context.Routing.Remove(printJob);
            await context.SaveChangesAsync();
        }
    }

    public async Task<List<PrintJob>> GetPrintingAsync(
        CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        // The converter call sits in the final projection, so EF Core runs it on the client after
        // reading each row. Every stored document is deserialized as it loads.
        return await context.Printing
            .Select(i => _printJobConverter.GetPrintJob(i))
            .ToListAsync(cancellationToken);
    }

    public async Task<List<PrintJob>> GetRoutingAsync(
        CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        // Same as GetPrintingAsync, but it reads the routing queue.
        return await context.Routing
            .Select(i => _printJobConverter.GetPrintJob(i))
            .ToListAsync(cancellationToken);
    }

    public async Task AddReroutingAsync(Rerouting rerouting)
    {
        using var context = await _contextFactory.CreateDbContextAsync();
        await context.Rerouting.AddAsync(rerouting);
        await context.SaveChangesAsync();
    }

    public async Task<PrinterIdentity?> GetPrinterIdentityAsync(int printer, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        // Returns the first identity with this printer number, or null when none is stored.
        return await context.PrinterIdentities
            .Where(x => x.Printer == printer)
            .FirstOrDefaultAsync(cancellationToken);
    }

    public async Task UpdateReroutingAsync(Rerouting rerouting)
    {
        using var context = await _contextFactory.CreateDbContextAsync();
        // Update marks every property of the passed entity as modified, so the whole row is
        // written back, not just changed fields.
        context.Rerouting.Update(rerouting);
        await context.SaveChangesAsync();
    }

    public async Task<Rerouting?> GetReroutingAsync(int sourcePrinter)
    {
        using var context = await _contextFactory.CreateDbContextAsync();
        // Returns the first rerouting whose Source matches, or null when this printer has none.
        return await context.Rerouting
            .Where(x => x.Source == sourcePrinter)
            .FirstOrDefaultAsync();
    }

    public async Task<List<Rerouting>> GetReroutingsAsync(CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        return await context.Rerouting.ToListAsync(cancellationToken);
    }

    public async Task SavePrinterIdentityAsync(PrinterIdentity printerIdentity, CancellationToken cancellationToken)
    {
        using var context = await _contextFactory.CreateDbContextAsync(cancellationToken);
        // This is an upsert. An existing row for the same Printer is updated, and otherwise a new
        // one is added. Both the check and the write use one context, followed by a single
        // SaveChanges.
        if (await context.PrinterIdentities.AnyAsync(p => p.Printer == printerIdentity.Printer, cancellationToken))
        {
            context.PrinterIdentities.Update(printerIdentity);
        }
        else
        {
            context.PrinterIdentities.Add(printerIdentity);
        }
        await context.SaveChangesAsync(cancellationToken);
    }

    public void Terminate()
    {
        // Close all SQLite connections and clear the pool.
        using var context = _contextFactory.CreateDbContext();
        // A fresh context supplies a SqliteConnection, which tells ClearPool which pool to clear.
        // The context is then disposed at the end of the method.
        SqliteConnection.ClearPool(context.Database.GetDbConnection() as SqliteConnection);
    }
}
