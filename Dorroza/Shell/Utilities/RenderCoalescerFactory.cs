/*
 * Builds a RenderCoalescer for a given render action, handing it the injected debouncer factory.
 */
using Dorroza.Threading;

namespace Dorroza.Shell.Utilities;

internal class RenderCoalescerFactory(IDebouncerFactory debouncerFactory) : IRenderCoalescerFactory
{

    public RenderCoalescer Create(Func<Task> renderAction)
    {
        return new RenderCoalescer(renderAction, debouncerFactory);
    }

}
