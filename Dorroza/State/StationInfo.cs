/*
 * Mutable data object describing a station's configuration, including an optional list of capacity
 * overrides whose fields match those of StationCapacityOverride, with Schedule in place of
 * CapacitySchedule.
 */
namespace Dorroza.State
{
    public class StationInfo
    {
        public int Number { get; set; }
        
        public StationType Type { get; set; }
        
        public int? ReactionTime { get; set; }
        
        public int? ReleasedItems { get; set; }
        
        public int? RerouteStation { get; set; }
        
        public int? Capacity { get; set; }

        public List<CapacityOverride>? CapacityOverrides { get; set; }

        public class CapacityOverride
        {
            public int Schedule { get; set; }

            public bool Active { get; set; }

            public DateTimeOffset Start { get; set; }

            public DateTimeOffset End { get; set; }

            public int Capacity { get; set; }
        }
    }
}
