/*
 * Internal prediction service view, adding a load state, a Loaded event, a refresh call, and purge
 * support.
 */
using Dorroza.Data;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Prediction;

internal interface IPredictionServiceInternal : IPredictionService, IPurgeTarget
{
    bool IsLoaded { get; }

    event Action? Loaded;

    Task<bool> RefreshAsync(RefreshContext context, bool itemsChanged, bool durationsChanged, CancellationToken cancellationToken);
}
