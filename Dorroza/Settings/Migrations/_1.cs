/*
 * Builds the initial SQLite schema for this settings store. Up creates twenty-two tables and Down
 * drops the same twenty-two, so applying and then reverting leaves none of them behind. Twenty-one
 * tables share one layout: an autoincrement integer key Number, a nullable Guid Change,
 * non-nullable Disabled and IsDeleted flags, a non-nullable Updated timestamp, a Version
 * defaulting to 1 and a nullable Properties text column. LastUpdated alone differs, keyed by a
 * text Type with one Time value. No foreign keys or secondary indexes are declared, so the tables
 * are independent and their create and drop order carries no dependency.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Dorroza.Settings.Migrations
{
    /// <inheritdoc />
    public partial class _1 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Column types are SQLite storage class names: int and bool map to INTEGER, while Guid
            // and DateTimeOffset map to TEXT. The Sqlite:Autoincrement annotation on the key makes
            // Number an INTEGER PRIMARY KEY AUTOINCREMENT. SQLite then never hands out a key at or
            // below the largest one it has used. For example, with rows 1, 2 and 3, deleting 3 and
            // inserting again yields 4, not 3.
            migrationBuilder.CreateTable(
                name: "AddTimeOptions",
                columns: table => new
                {
                    Number = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Change = table.Column<Guid>(type: "TEXT", nullable: true),
                    Disabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Updated = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Version = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 1),
                    Properties = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // Number is the only keyed column. Nothing else here is unique, so two rows
                    // may carry the same Change value or identical Properties.
                    table.PrimaryKey("PK_AddTimeOptions", x => x.Number);
                });

            // Same seven columns as AddTimeOptions. Version has defaultValue 1 at the database
            // level, so an INSERT that omits Version stores 1. Disabled, IsDeleted and Updated
            // have no default, so an INSERT omitting any of them fails the NOT NULL check.
            migrationBuilder.CreateTable(
                name: "DayParts",
                columns: table => new
                {
                    Number = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Change = table.Column<Guid>(type: "TEXT", nullable: true),
                    Disabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Updated = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Version = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 1),
                    Properties = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // Only Number is indexed, through its key. Filtering this table on Updated,
                    // Disabled or IsDeleted therefore scans every row.
                    table.PrimaryKey("PK_DayParts", x => x.Number);
                });

            // Updated is a non-nullable DateTimeOffset held as TEXT, so SQLite compares and sorts
            // it as a string rather than as an instant. Values written with different offsets can
            // order differently from the moments they describe.
            migrationBuilder.CreateTable(
                name: "Destinations",
                columns: table => new
                {
                    Number = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Change = table.Column<Guid>(type: "TEXT", nullable: true),
                    Disabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Updated = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Version = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 1),
                    Properties = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Destinations", x => x.Number);
                });

            // Disabled and IsDeleted are two separate non-nullable flags, so a row can be disabled
            // without being deleted and the reverse. The schema itself hides no rows; a row with
            // IsDeleted set stays in the table until a DELETE removes it.
            migrationBuilder.CreateTable(
                name: "Devices",
                columns: table => new
                {
                    Number = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Change = table.Column<Guid>(type: "TEXT", nullable: true),
                    Disabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Updated = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Version = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 1),
                    Properties = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Devices", x => x.Number);
                });

            // Change is a nullable Guid stored as TEXT, so a row can exist with no Change at all.
            // No constraint relates this value to any other table.
            migrationBuilder.CreateTable(
                name: "GuestMessages",
                columns: table => new
                {
                    Number = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Change = table.Column<Guid>(type: "TEXT", nullable: true),
                    Disabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Updated = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Version = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 1),
                    Properties = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_GuestMessages", x => x.Number);
                });

            // Properties is nullable TEXT with no declared length, so SQLite accepts a string of
            // any size up to its own limits, or null, in every table of this layout.
            migrationBuilder.CreateTable(
                name: "Integrations",
                columns: table => new
                {
                    Number = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Change = table.Column<Guid>(type: "TEXT", nullable: true),
                    Disabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Updated = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Version = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 1),
                    Properties = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Integrations", x => x.Number);
                });

            // Same layout again. On an empty table the first generated Number is 1, because
            // AUTOINCREMENT starts at one more than the largest key ever used, which is zero
            // before any insert.
            migrationBuilder.CreateTable(
                name: "IPEndpoints",
                columns: table => new
                {
                    Number = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Change = table.Column<Guid>(type: "TEXT", nullable: true),
                    Disabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Updated = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Version = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 1),
                    Properties = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_IPEndpoints", x => x.Number);
                });

            // Nothing in this schema changes Version when a row is updated: no trigger or computed
            // value is declared. It moves only when an UPDATE sets it, and it starts at 1 only
            // when an insert leaves it out.
            migrationBuilder.CreateTable(
                name: "ItemFormats",
                columns: table => new
                {
                    Number = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Change = table.Column<Guid>(type: "TEXT", nullable: true),
                    Disabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Updated = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Version = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 1),
                    Properties = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ItemFormats", x => x.Number);
                });

            // Like every table of this layout, ItemMaps has no column declared as referencing
            // another table. Any link between its rows and other tables' Number values is not
            // enforced by SQLite.
            migrationBuilder.CreateTable(
                name: "ItemMaps",
                columns: table => new
                {
                    Number = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Change = table.Column<Guid>(type: "TEXT", nullable: true),
                    Disabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Updated = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Version = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 1),
                    Properties = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ItemMaps", x => x.Number);
                });

            // Updated has no default, so each insert must supply it, and nothing in the schema
            // refreshes it when a row changes.
            migrationBuilder.CreateTable(
                name: "KeyIngredients",
                columns: table => new
                {
                    Number = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Change = table.Column<Guid>(type: "TEXT", nullable: true),
                    Disabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Updated = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Version = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 1),
                    Properties = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_KeyIngredients", x => x.Number);
                });

            // Unlike the other tables, LastUpdated has no autoincrement Number, no flags and no
            // Version. Type is non-nullable TEXT and Time a non-nullable DateTimeOffset, so the
            // table holds at most one Time per Type value.
            migrationBuilder.CreateTable(
                name: "LastUpdated",
                columns: table => new
                {
                    Type = table.Column<string>(type: "TEXT", nullable: false),
                    Time = table.Column<DateTimeOffset>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    // Keying on Type means a second insert with an existing Type fails the primary
                    // key constraint, so a new Time for a Type has to update the existing row. No
                    // collation is declared, so the default BINARY one applies: 'A' and 'a' count
                    // as two different keys.
                    table.PrimaryKey("PK_LastUpdated", x => x.Type);
                });

            // Returns to the shared layout. SQLite's INTEGER affinity lets the bool columns hold
            // any integer, while EF Core writes 0 for false and 1 for true.
            migrationBuilder.CreateTable(
                name: "OrderSources",
                columns: table => new
                {
                    Number = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Change = table.Column<Guid>(type: "TEXT", nullable: true),
                    Disabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Updated = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Version = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 1),
                    Properties = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OrderSources", x => x.Number);
                });

            // Change is compared as text under the default case-sensitive BINARY collation, so the
            // same Guid written in different letter case would not match in an equality test on
            // this column.
            migrationBuilder.CreateTable(
                name: "Paths",
                columns: table => new
                {
                    Number = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Change = table.Column<Guid>(type: "TEXT", nullable: true),
                    Disabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Updated = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Version = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 1),
                    Properties = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Paths", x => x.Number);
                });

            // Once this migration has been applied, EF Core records it in its migrations history
            // and skips it on later runs. Editing these column lists therefore does not alter a
            // database that already has them; a schema change needs a new migration.
            migrationBuilder.CreateTable(
                name: "Printers",
                columns: table => new
                {
                    Number = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Change = table.Column<Guid>(type: "TEXT", nullable: true),
                    Disabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Updated = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Version = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 1),
                    Properties = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Printers", x => x.Number);
                });

            // An INSERT may give Number explicitly if that key is unused, and the sequence then
            // continues above it. For example, inserting 10 into a table whose highest key is 3
            // makes the next generated key 11.
            migrationBuilder.CreateTable(
                name: "PrintTemplates",
                columns: table => new
                {
                    Number = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Change = table.Column<Guid>(type: "TEXT", nullable: true),
                    Disabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Updated = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Version = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 1),
                    Properties = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PrintTemplates", x => x.Number);
                });

            // Rows flagged IsDeleted keep their Number. Even after such a row is removed with a
            // DELETE, AUTOINCREMENT does not give its key to a new row.
            migrationBuilder.CreateTable(
                name: "Reasons",
                columns: table => new
                {
                    Number = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Change = table.Column<Guid>(type: "TEXT", nullable: true),
                    Disabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Updated = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Version = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 1),
                    Properties = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Reasons", x => x.Number);
                });

            // Disabled, IsDeleted and Updated are NOT NULL, so an UPDATE that sets any of them to
            // NULL fails just as an INSERT that omits them does.
            migrationBuilder.CreateTable(
                name: "ServiceItems",
                columns: table => new
                {
                    Number = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Change = table.Column<Guid>(type: "TEXT", nullable: true),
                    Disabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Updated = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Version = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 1),
                    Properties = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ServiceItems", x => x.Number);
                });

            // Stations and the StationSummaries table created next are separate tables with no key
            // linking them. Deleting a Stations row leaves any StationSummaries rows untouched.
            migrationBuilder.CreateTable(
                name: "Stations",
                columns: table => new
                {
                    Number = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Change = table.Column<Guid>(type: "TEXT", nullable: true),
                    Disabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Updated = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Version = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 1),
                    Properties = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Stations", x => x.Number);
                });

            // Its Number sequence runs apart from that of Stations, so equal Number values in the
            // two tables do not by themselves tie the rows together.
            migrationBuilder.CreateTable(
                name: "StationSummaries",
                columns: table => new
                {
                    Number = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Change = table.Column<Guid>(type: "TEXT", nullable: true),
                    Disabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Updated = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Version = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 1),
                    Properties = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_StationSummaries", x => x.Number);
                });

            // Besides Properties, Change is the only nullable column of this layout. Every other
            // column must hold a value in each row.
            migrationBuilder.CreateTable(
                name: "Steps",
                columns: table => new
                {
                    Number = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Change = table.Column<Guid>(type: "TEXT", nullable: true),
                    Disabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Updated = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Version = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 1),
                    Properties = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Steps", x => x.Number);
                });

            // Same seven columns as the other entity tables. Nothing here limits SystemSettings to
            // a single row, so any number of rows can be inserted.
            migrationBuilder.CreateTable(
                name: "SystemSettings",
                columns: table => new
                {
                    Number = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Change = table.Column<Guid>(type: "TEXT", nullable: true),
                    Disabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Updated = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Version = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 1),
                    Properties = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SystemSettings", x => x.Number);
                });

            // Workflows, like Steps and Paths, has no column pointing at another table, so the
            // schema does not tie its rows to theirs.
            migrationBuilder.CreateTable(
                name: "Workflows",
                columns: table => new
                {
                    Number = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Change = table.Column<Guid>(type: "TEXT", nullable: true),
                    Disabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Updated = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Version = table.Column<int>(type: "INTEGER", nullable: false, defaultValue: 1),
                    Properties = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Workflows", x => x.Number);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Drops every table Up created, in the same order. This works because no table
            // references another, so no foreign key blocks a drop. Each drop discards that table's
            // rows. SQLite also deletes the table's sqlite_sequence entry, so if Up runs again
            // afterwards, numbering restarts at 1.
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

            // LastUpdated is dropped like the rest even though its layout differs; its Type key
            // goes with the table.
            migrationBuilder.DropTable(
                name: "LastUpdated");

            migrationBuilder.DropTable(
                name: "OrderSources");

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

            // Workflows is the last drop. After it, the database holds none of the twenty-two
            // tables that Up created.
            migrationBuilder.DropTable(
                name: "Workflows");
        }
    }
}
