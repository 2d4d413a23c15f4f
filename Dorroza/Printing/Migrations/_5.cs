/*
 * Migration that adds the PrinterIdentities table to the printing database and nothing else. Up
 * creates the table and Down drops it. BuildTargetModel records the whole model as it stands after
 * this migration, including the Printing, Routing and Rerouting tables that Up does not touch, and
 * it matches PrintDBContextModelSnapshot.
 */
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

using Dorroza.Printing.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Dorroza.Printing.Migrations;

/// <inheritdoc />
[DbContext(typeof(PrintDbContext))]
[Migration("20260508211749_5")]
public class _5 : Migration
{
    /// <summary>
    /// Only PrinterIdentities is created here; the other tables in the target model are left as
    /// they are.
    /// </summary>
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Printer is a non-null INTEGER with SQLite autoincrement, the migration form of
        // ValueGeneratedOnAdd. The other three columns are nullable, so a printer row can exist
        // before it has a profile or serial number.
        migrationBuilder.CreateTable(
            name: "PrinterIdentities",
            columns: table => new
            {
                Printer = table.Column<int>(type: "INTEGER", nullable: false)
                    .Annotation("Sqlite:Autoincrement", true),
                Profile = table.Column<int>(type: "INTEGER", nullable: true),
                ProfileApplied = table.Column<DateTimeOffset>(type: "TEXT", nullable: true),
                SerialNumber = table.Column<string>(type: "TEXT", nullable: true)
            },
            constraints: (table) =>
            {
                // Printer alone is the primary key, so each printer number has at most one
                // identity row.
                table.PrimaryKey("PK_PrinterIdentities", x => x.Printer);
            });
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Rolling back drops the table with all its rows, so stored profiles and serial numbers
        // are lost.
        migrationBuilder.DropTable(
            name: "PrinterIdentities");
    }

    /// <inheritdoc />
    protected override void BuildTargetModel(ModelBuilder modelBuilder)
    {
        modelBuilder.HasAnnotation("ProductVersion", "10.0.5");

        // Matches the columns Up creates, with nullable CLR types for the three optional columns.
        modelBuilder.Entity("Dorroza.Printing.Persistence.PrinterIdentity", b =>
        {
            b.Property<int>("Printer")
                .ValueGeneratedOnAdd()
                .HasColumnType("INTEGER");

            b.Property<int?>("Profile")
                .HasColumnType("INTEGER");

            b.Property<DateTimeOffset?>("ProfileApplied")
                .HasColumnType("TEXT");

            b.Property<string?>("SerialNumber")
                .HasColumnType("TEXT");

            b.HasKey("Printer");

            b.ToTable("PrinterIdentities", (string?)null);
        });

        // Unchanged by this migration; repeated so the target model is complete.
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

        // Rerouting keys on Source, whose value is generated on add; Target may be null.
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
