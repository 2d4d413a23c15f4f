/*
 * Per-pass cache of order calculations keyed by order id, shared across release checks.
 */
using System;
using System.Collections.Generic;
using Dorroza.State.Timing.Calculations;

namespace Dorroza.State.Services.Monitoring.Queue;

internal class MakeItemReleaseContext
{
    internal Dictionary<Guid, IOrderCalculation> Calculations { get; } = [];
}
