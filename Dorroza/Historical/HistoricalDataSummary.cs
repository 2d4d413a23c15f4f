/*
 * Returns the cached last-push time of the synchronizer with the given type. First throws
 * InvalidOperationException when no synchronizer of that type is registered; when several are
 * registered, the first one wins.
 */
using Dorroza.Historical.Synchronizers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorroza.Historical;

internal class HistoricalDataSummary : IHistoricalDataSummary
{
    private readonly IEnumerable<ISynchronizer> _synchronizers;

    public HistoricalDataSummary(IEnumerable<ISynchronizer> synchronizers)
    {
        _synchronizers = synchronizers;
    }

    public DateTimeOffset? GetCachedLastPush(SynchronizerType synchronizerType)
    {
        return _synchronizers.Where(s => s.SynchronizerType == synchronizerType).First().CachedLastPushed;
    }
}
