using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Dorroza.State.Persistence.Migrations
{
    /// <summary>
    /// Creates the Events and Properties tables of the model snapshot, so a new state database has
    /// them.
    /// </summary>
    [DbContext(typeof(StateDbContext))]
    [Migration("20250301000000_CreateStateTables")]
    internal class CreateStateTables : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "Events",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Command = table.Column<string>(type: "TEXT", nullable: false),
                    CommandVersion = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 1),
                    Created = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Device = table.Column<int>(type: "INTEGER", nullable: false),
                    Ignored = table.Column<bool>(type: "INTEGER", nullable: false),
                    ObjectId = table.Column<Guid>(type: "TEXT", nullable: false),
                    Received = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Sequence = table.Column<int>(type: "INTEGER", nullable: false),
                    Type = table.Column<string>(type: "TEXT", nullable: false),
                    Version = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Events", x => x.Id);
                });

            migrationBuilder.CreateIndex(
                name: "IX_Events_Device_Sequence",
                table: "Events",
                columns: new[] { "Device", "Sequence" },
                unique: true);

            migrationBuilder.CreateTable(
                name: "Properties",
                columns: table => new
                {
                    Key = table.Column<string>(type: "TEXT", nullable: false),
                    Value = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Properties", x => x.Key);
                });
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(name: "Properties");
            migrationBuilder.DropTable(name: "Events");
        }
    }
}
