/*
 * Holds an area's Guid and name, with the name starting empty rather than null.
 */
namespace Dorroza.Shell.TemporarySettings;

public class Area 
{
    public Guid Id { get; set; }
    public string Name { get; set; } = string.Empty;

}
