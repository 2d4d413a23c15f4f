/*
 * Records the current Entity Framework Core model of PrintDbContext: four entities mapped to
 * SQLite tables with INTEGER and TEXT columns. Entity Framework compares this snapshot with the
 * live model to work out what a new migration must contain, so it has to stay in step with the
 * latest migration's target model.
 */
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

using Dorroza.Printing.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Dorroza.Printing.Migrations;

[DbContext(typeof(PrintDbContext))]
internal class PrintDBContextModelSnapshot : ModelSnapshot
{
    protected override void BuildModel(ModelBuilder modelBuilder)
    {
        modelBuilder.HasAnnotation("ProductVersion", "10.0.5");

        modelBuilder.Entity("Dorroza.Printing.Persistence.PrinterIdentity", b =>
        {
            // An int key with ValueGeneratedOnAdd, so the database assigns Printer numbers when
            // rows are inserted.
            b.Property<int>("Printer")
                .ValueGeneratedOnAdd()
                .HasColumnType("INTEGER");

            b.Property<int?>("Profile")
                .HasColumnType("INTEGER");

            // SQLite has no date type, so DateTimeOffset values are stored as TEXT.
            b.Property<DateTimeOffset?>("ProfileApplied")
                .HasColumnType("TEXT");

            b.Property<string?>("SerialNumber")
                .HasColumnType("TEXT");

            b.HasKey("Printer");

            // The null schema argument keeps the table in SQLite's default schema.
            b.ToTable("PrinterIdentities", (string?)null);
        });

        // PrintingPrintJobInfo and RoutingPrintJobInfo have the same columns but map to separate
        // tables, Printing and Routing. Document is the only required string.
        modelBuilder.Entity("Dorroza.Printing.Persistence.PrintingPrintJobInfo", b =>
        {
            b.Property<Guid>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("TEXT");

            b.Property<string>("Document")
                .IsRequired()
                .HasColumnType("TEXT");

            b.Property<int>("Printer")
                .HasColumnType("INTEGER");

            b.Property<DateTimeOffset>("Time")
                .HasColumnType("TEXT");

            b.Property<int>("Version")
                .HasColumnType("INTEGER");

            b.HasKey("Id");

            b.ToTable("Printing", (string?)null);
        });

        modelBuilder.Entity("Dorroza.Printing.Persistence.RoutingPrintJobInfo", b =>
        {
            b.Property<Guid>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("TEXT");

            b.Property<string>("Document")
                .IsRequired()
                .HasColumnType("TEXT");

            b.Property<int>("Printer")
                .HasColumnType("INTEGER");

            b.Property<DateTimeOffset>("Time")
                .HasColumnType("TEXT");

            b.Property<int>("Version")
                .HasColumnType("INTEGER");

            b.HasKey("Id");

            b.ToTable("Routing", (string?)null);
        });

        // Rerouting is keyed by Source. Target is nullable, so a row can exist with no target.
        modelBuilder.Entity("Dorroza.Printing.Rerouting", b =>
        {
            b.Property<int>("Source")
                .ValueGeneratedOnAdd()
                .HasColumnType("INTEGER");

            b.Property<int?>("Target")
                .HasColumnType("INTEGER");

            b.Property<DateTimeOffset>("Updated")
                .HasColumnType("TEXT");

            b.HasKey("Source");

            b.ToTable("Rerouting", (string?)null);
        });
    }
}
