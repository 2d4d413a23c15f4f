/*
 * Adds a non-null boolean ClearPhone column to the Documents table, and drops it again on
 * rollback.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Dorroza.Ingestion.Printer.Migrations
{
	/// <inheritdoc />
	public partial class AddDocumentClearPhone : Migration
	{
		/// <inheritdoc />
		protected override void Up(MigrationBuilder migrationBuilder)
		{
			// Rows already stored get false, so their documents keep the phone number.
			migrationBuilder.AddColumn<bool>(
				name: "ClearPhone",
				table: "Documents",
				type: "INTEGER",
				nullable: false,
				defaultValue: false);
		}

		/// <inheritdoc />
		protected override void Down(MigrationBuilder migrationBuilder)
		{
			migrationBuilder.DropColumn(
				name: "ClearPhone",
				table: "Documents");
		}
	}
}
