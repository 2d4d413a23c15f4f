/*
 * Entity Framework context for the ingest database, exposing the stored document queue as the
 * Documents table keyed by Id.
 */
using Dorroza.Persistence;
using Microsoft.EntityFrameworkCore;

namespace Dorroza.Ingestion.Printer.Persistence;

internal class IngestDbContext(DbContextOptions<IngestDbContext> options, IServiceProvider serviceProvider) : DeviceDbContext(DatabaseName, options, serviceProvider)
{
	public DbSet<DocumentInfo> Documents  { get; set; }

	protected override void OnModelCreating(ModelBuilder modelBuilder)
	{
		modelBuilder.Entity<DocumentInfo>(entity =>
		{
			entity.HasKey(e => e.Id);
		});
	}

	/// <summary>
	/// The design-time factory uses the same name, so both open one database.
	/// </summary>
	internal const string DatabaseName = "ingest";
}
