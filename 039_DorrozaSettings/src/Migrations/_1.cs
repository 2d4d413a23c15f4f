using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Dorroza.Settings.Migrations
{
    /// <inheritdoc />
    public partial class _1 : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down reverses this revision by dropping every table it created, so rolling back
            // deletes all stored settings rows as well as the schema. Any data to keep must be
            // exported before running it.
            migrationBuilder.DropTable(
                name: "AddTimeOptions");

            migrationBuilder.DropTable(
                name: "DayParts");

            migrationBuilder.DropTable(
                name: "Destinations");

            migrationBuilder.DropTable(
                name: "Devices");

            migrationBuilder.DropTable(
                name: "GuestMessages");

            migrationBuilder.DropTable(
                name: "Integrations");

            migrationBuilder.DropTable(
                name: "IPEndpoints");

            migrationBuilder.DropTable(
                name: "ItemFormats");

            migrationBuilder.DropTable(
                name: "ItemMaps");

            migrationBuilder.DropTable(
                name: "KeyIngredients");

            migrationBuilder.DropTable(
                name: "LastUpdated");

            migrationBuilder.DropTable(
                name: "OrderSources");

            // The drops run in alphabetical order with no foreign keys dropped first. If a later
            // revision adds a key between these tables, a referenced table must be dropped after
            // the tables that reference it.
            migrationBuilder.DropTable(
                name: "Paths");

            migrationBuilder.DropTable(
                name: "Printers");

            migrationBuilder.DropTable(
                name: "PrintTemplates");

            migrationBuilder.DropTable(
                name: "Reasons");

            migrationBuilder.DropTable(
                name: "ServiceItems");

            migrationBuilder.DropTable(
                name: "Stations");

            migrationBuilder.DropTable(
                name: "StationSummaries");

            migrationBuilder.DropTable(
                name: "Steps");

            migrationBuilder.DropTable(
                name: "SystemSettings");

            migrationBuilder.DropTable(
                name: "Workflows");
        }
    }
}
