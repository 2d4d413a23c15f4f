/*
 * Describes the current EF Core model for IngestDbContext, which migration tooling compares
 * against to produce the next migration. It maps DocumentInfo to the Documents table with a Guid
 * key generated on add, a required Document string, a Time offset, a ClearPhone flag and a Version
 * number.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Dorroza.Ingestion.Printer.Persistence;

#nullable disable

namespace Dorroza.Ingestion.Printer.Migrations
{
	[DbContext(typeof(IngestDbContext))]
	class IngestDbContextModelSnapshot : ModelSnapshot
	{
		protected override void BuildModel(ModelBuilder modelBuilder)
		{
			#pragma warning disable 612, 618
			modelBuilder.HasAnnotation("ProductVersion", "10.0.3");

			modelBuilder.Entity("Dorroza.Ingestion.Printer.Persistence.DocumentInfo", b =>
				{
					b.Property<Guid>("Id")
						.ValueGeneratedOnAdd()
						.HasColumnType("TEXT");

					b.Property<bool>("ClearPhone")
						.HasColumnType("INTEGER");

					b.Property<string>("Document")
						.IsRequired()
						.HasColumnType("TEXT");

					b.Property<DateTimeOffset>("Time")
						.HasColumnType("TEXT");

					b.Property<int>("Version")
						.HasColumnType("INTEGER");

					b.HasKey("Id");

					// A null schema leaves the table in the default schema.
					b.ToTable("Documents", (string)null);
				});
			#pragma warning restore 612, 618
		}
	}
}
