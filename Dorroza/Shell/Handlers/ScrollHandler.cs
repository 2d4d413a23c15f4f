/*
 * Collapses bursts of Scrolled calls into a single OnScrolled raise through a debouncer called
 * with 500. The debouncer belongs to this handler and is disposed with it. The handler's task is
 * started but not awaited.
 */
namespace Dorroza.Shell.Handlers;

using Dorroza.Threading;

internal class ScrollHandler
    (IDebouncerFactory debouncerFactory) : IScrollHandler {
    private readonly IDebouncer _debouncer =
        debouncerFactory.Create();

    public event Func<Task>? OnScrolled;

    public void Dispose() {
        _debouncer.Dispose();
    }

    public void Scrolled() {
        _debouncer.Debounce(500, async ( ) => {
            if (OnScrolled is not null) {
                OnScrolled();
            }
        } );
    }
}
