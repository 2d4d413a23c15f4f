/*
 * Keeps the set of component ids that have rendered and not yet been disposed, using
 * ConcurrentDictionary keys with unused byte values.
 */
using System;
using System.Collections.Concurrent;

namespace Dorroza.Shell.Utilities;

internal class RenderTracker : IRenderTracker
{
    private readonly ConcurrentDictionary<Guid, byte> _ids = new();

    public void Rendered(Guid id)
    {
        // Marking an id twice has no effect, and Disposed on an unknown id does nothing either.
        _ids.TryAdd(id, 0);
    }

    public void Disposed(Guid id)
    {
        _ids.TryRemove(id, out _);
    }

    public bool IsRendered(Guid id)
    {
        return _ids.TryGetValue(id, out _);
    }
}
