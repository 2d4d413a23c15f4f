/*
 * Creates the Documents table that holds serialized queued documents, keyed by a Guid, and drops
 * it on rollback.
 */
using System;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Dorroza.Ingestion.Printer.Migrations
{
    /// <inheritdoc />
    public partial class CreateDocumentsTable : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Guid and DateTimeOffset values are stored in TEXT columns and the serializer version
            // in INTEGER, matching the model snapshot.
            migrationBuilder.CreateTable(
                name: "Documents",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Time = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Document = table.Column<string>(type: "TEXT", nullable: false),
                    Version = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // Id is the only key, and the translator fills it with Guid.NewGuid before
                    // insert.
                    table.PrimaryKey("PK_Documents", x => x.Id);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table discards any stored documents not yet processed.
            migrationBuilder.DropTable(
                name: "Documents");
        }
    }
}
