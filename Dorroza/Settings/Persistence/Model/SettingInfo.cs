/*
 * Shared columns of every setting entity: number, version, update time, disabled and deleted
 * flags, optional change id and properties text.
 */
namespace Dorroza.Settings.Persistence.Model
{
    public class SettingInfo
    {
        public Guid? Change { get; set; }
        public bool Disabled { get; set; }
        public bool IsDeleted { get; set; }
        public int Number { get; set; }
        public DateTimeOffset Updated { get; set; }
        public int Version { get; set; }
        public string? Properties { get; set; }
    }
}
