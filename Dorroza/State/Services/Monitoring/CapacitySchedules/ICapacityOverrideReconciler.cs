/*
 * Compares a station with calculated capacity overrides and returns override commands for it.
 */
using Dorroza.State.Commands;
using System.Collections.Generic;

namespace Dorroza.State.Services.Monitoring.CapacitySchedules;

internal interface ICapacityOverrideReconciler
{
    List<StationCapacityOverrideCommand.Override> Reconcile(
        IStation station,
        List<CalculatedCapacityOverride> calculatedOverrides);
}
