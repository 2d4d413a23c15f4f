/*
 * Exposes an enabled flag and a Changed event that delivers a bool to subscribers.
 */
using Dorroza.Device;
using Dorroza.Settings.Handlers;
using Dorroza.Settings.Site;
using System.Collections.Concurrent;
using System.Collections.Immutable;

namespace Dorroza.Settings.Aggregators;

public interface IDynamicDurationAggregator
{
    bool IsEnabled { get; }
    event Action<bool> Changed;
}
