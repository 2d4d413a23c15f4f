namespace Dorroza.Settings.Site;

/// <summary>
/// A course items are served in. Declared from its callers: the properties they use.
/// </summary>
public class Course
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}
