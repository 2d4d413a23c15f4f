namespace Dorroza.Settings;

/// <summary>
/// The settings the site shares between its applications. Declared from its callers: the members they call.
/// </summary>
public interface ISharedSettingsService
{
    Site.Course GetCourse(Guid id);
    IReadOnlyList<Site.Course> GetCourses();
    Site.Destination GetDestination(Guid id);
    IReadOnlyList<Site.Destination> GetDestinations();
    Site.Employee GetEmployee(Guid id);
    IReadOnlyList<Site.Employee> GetEmployees();
}
