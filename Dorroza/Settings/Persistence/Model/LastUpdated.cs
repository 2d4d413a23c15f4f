/*
 * Pairs a setting type name with a last-updated timestamp.
 */
namespace Dorroza.Settings.Persistence.Model
{
    public class LastUpdated
    {
        public string Type { get; set; } = null!;
        public DateTimeOffset Time { get; set; }
    }
}
