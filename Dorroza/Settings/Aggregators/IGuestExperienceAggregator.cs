/*
 * Same shape for guest experience: an enabled flag plus a bool Changed event.
 */
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Aggregators;

public interface IGuestExperienceAggregator
{
    bool IsEnabled { get; }
    event Action<bool> Changed;
}
