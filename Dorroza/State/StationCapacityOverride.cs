/*
 * Immutable capacity override for one schedule number, with a start and end time and an active
 * flag; Station keys overrides by CapacitySchedule and takes an active one as current.
 */
namespace Dorroza.State
{
    internal class StationCapacityOverride : IStationCapacityOverride
    {
        public StationCapacityOverride(int capacitySchedule, int capacity, DateTimeOffset start, DateTimeOffset end,
            bool active)
        {
            Active = active;
            Capacity = capacity;
            CapacitySchedule = capacitySchedule;
            Start = start;
            End = end;
        }

        public bool Active { get; }

        public int Capacity { get; }

        public int CapacitySchedule { get; }

        public DateTimeOffset Start { get; }

        public DateTimeOffset End { get; }
    }
}
