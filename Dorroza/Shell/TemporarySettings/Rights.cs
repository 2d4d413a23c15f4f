namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// A set of employee rights. Declared from its callers: the properties they use.
/// </summary>
public class Rights
{
    public Guid Id { get; set; }
    public string Name { get; set; } = string.Empty;
}
