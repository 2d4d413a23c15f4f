namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// An employee's job. Declared from its callers: the properties they use.
/// </summary>
public class Job
{
    public Guid Id { get; set; }
    public string Name { get; set; } = string.Empty;
}
