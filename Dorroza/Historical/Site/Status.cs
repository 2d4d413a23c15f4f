namespace Dorroza.Historical.Site;

/// <summary>
/// State of a production item at the time of a sync, as the site records it.
/// </summary>
public enum Status
{
    Released,
    Started,
    Ready
}
