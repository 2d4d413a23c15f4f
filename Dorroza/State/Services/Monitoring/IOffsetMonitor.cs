/*
 * Monitor that can be enabled or disabled, is initialized with a host, reacts to day part and
 * offset changes, and processes asynchronously.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.State.Services.Monitoring;

internal interface IOffsetMonitor
{
    void Enable(bool enable);

    void Initialize(IStateMonitorHost host);

    void OnDayPartChanged();

    void OnOffsetChanged(DateTimeOffset newOffset);

    Task<int> ProcessAsync(CancellationToken cancellationToken);
}
