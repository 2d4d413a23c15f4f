#nullable disable

using Dorroza.Settings.Persistence;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Dorroza.Settings.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(SettingsDbContext))]
    [Migration("20231221003836_1")]
    public partial class _1 : Migration
    {
    }
}
