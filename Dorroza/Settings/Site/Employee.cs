namespace Dorroza.Settings.Site;

/// <summary>
/// An employee of the site. Declared from its callers: the properties they use.
/// </summary>
public class Employee
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}
