namespace Dorroza.Shell.Utilities;

/// <summary>
/// Asks the card of a queue item to scroll itself into view.
/// </summary>
internal interface IScrollUtility
{
    event Func<Guid, ScrollOptions, Task>? OnScrollTo;

    Task ScrollToAsync(Guid id, ScrollOptions options);
}
