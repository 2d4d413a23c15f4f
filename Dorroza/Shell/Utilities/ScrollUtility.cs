namespace Dorroza.Shell.Utilities;

/// <summary>
/// Raises OnScrollTo to every anchor; the anchor whose id matches scrolls.
/// </summary>
internal class ScrollUtility : IScrollUtility
{
    public event Func<Guid, ScrollOptions, Task>? OnScrollTo;

    public async Task ScrollToAsync(Guid id, ScrollOptions options)
    {
        if (OnScrollTo is null)
            return;

        foreach (Func<Guid, ScrollOptions, Task> handler in OnScrollTo.GetInvocationList().Cast<Func<Guid, ScrollOptions, Task>>())
            await handler(id, options);
    }
}
