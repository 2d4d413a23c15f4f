/*
 * Supplies a state summary on demand and raises events when the summary or offset changes.
 */
using System;
using System.Threading.Tasks;

namespace Dorroza.State.Services;

public interface IStateAggregator
{
    event EventHandler<DateTimeOffset> OffsetChanged;

    event EventHandler StateSummaryChanged;

    Task<StateSummary> GetStateSummaryAsync();
}
