/*
 * Contract for state maintenance: finding the last inactive end time and purging deleted objects.
 */
using Dorroza.State.Eventing;

namespace Dorroza.State.Maintenance;

internal interface IStateMaintenance
{
    DateTimeOffset GetLastInactiveEndTime(DateTimeOffset startTime);
    void Purge(HashSet<Guid> deletedObjectIds, List<DeviceSequence> deviceSequences);
}
