using Dorroza.Printing.Persistence;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Dorroza.Printing.Migrations;

/// <summary>
/// Creates the Printing, Routing and Rerouting tables that migration _5 takes as existing, so a new
/// print database gets them before _5 adds PrinterIdentities.
/// </summary>
[DbContext(typeof(PrintDbContext))]
[Migration("20260508211748_CreatePrintJobTables")]
public class CreatePrintJobTables : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        foreach (var name in new[] { "Printing", "Routing" })
        {
            migrationBuilder.CreateTable(
                name: name,
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Document = table.Column<string>(type: "TEXT", nullable: false),
                    Printer = table.Column<int>(type: "INTEGER", nullable: false),
                    Time = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Version = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_" + name, x => x.Id);
                });
        }

        migrationBuilder.CreateTable(
            name: "Rerouting",
            columns: table => new
            {
                Source = table.Column<int>(type: "INTEGER", nullable: false)
                    .Annotation("Sqlite:Autoincrement", true),
                Target = table.Column<int>(type: "INTEGER", nullable: true),
                Updated = table.Column<DateTimeOffset>(type: "TEXT", nullable: false)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_Rerouting", x => x.Source);
            });
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.DropTable(name: "Rerouting");
        migrationBuilder.DropTable(name: "Routing");
        migrationBuilder.DropTable(name: "Printing");
    }
}
