/*
 * Builds the ingest context for design-time tooling such as migrations, with a helper supplying
 * options and services for the named database.
 */
using Dorroza.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;

namespace Dorroza.Ingestion.Printer.Persistence;

public class IngestDbContextFactory : IDesignTimeDbContextFactory<IngestDbContext>
{
	IngestDbContext IDesignTimeDbContextFactory<IngestDbContext>.CreateDbContext(string[] args)
	{
		var (options, serviceProvider) = DesignTimeDbContextFactoryHelper.Initialize<IngestDbContext>(IngestDbContext.DatabaseName);
		return new IngestDbContext(options, serviceProvider);
	}
}
