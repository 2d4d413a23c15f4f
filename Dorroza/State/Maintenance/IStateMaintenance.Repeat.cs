/*
 * Declares maintenance operations: finding the last inactive end time from a start time, and
 * purging given object ids along with device sequences.
 */
using System;
using System.Collections.Generic;

namespace Dorroza.State.Maintenance;

public interface IStateMaintenance
{
    public DateTimeOffset GetLastInactiveEndTime(DateTimeOffset startTime);
    public void Purge(HashSet<Guid> deletedObjectIds, List<Eventing.DeviceSequence> deviceSequences);
}
