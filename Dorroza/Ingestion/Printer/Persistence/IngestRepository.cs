using Dorroza.Persistence;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Ingestion.Printer.Persistence;

/// <summary>
/// Adds, lists and deletes stored document rows, and each call opens and disposes its own
/// short-lived context from the factory.
/// </summary>
internal class IngestRepository(IDbContextFactory<IngestDbContext> contextFactory, IServiceProvider serviceProvider) : Repository<IngestDbContext>(contextFactory, serviceProvider), IIngestRepository
{
	public void AddDocument(DocumentInfo document)
	{
		using var context = _contextFactory.CreateDbContext();
		context.Documents.Add(document);
		context.SaveChanges();
	}

	public async Task<DocumentInfo[]> GetDocumentsAsync(CancellationToken cancellationToken)
	{
		using var context = _contextFactory.CreateDbContext();
		// Returns every stored row, in no set order because none is applied.
		return await context.Documents.ToArrayAsync(cancellationToken);
	}

	public async Task RemoveDocumentAsync(DocumentInfo document)
	{
		using var context = _contextFactory.CreateDbContext();
		// The row was loaded by another context, so Remove attaches it by Id and marks it deleted.
		context.Documents.Remove(document);
		await context.SaveChangesAsync();
	}

	private readonly IDbContextFactory<IngestDbContext> _contextFactory = contextFactory;
}
