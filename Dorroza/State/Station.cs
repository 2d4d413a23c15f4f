/*
 * Holds one station's mutable settings: open state with a reroute target, capacity, reaction time,
 * released items, type, and capacity overrides keyed by schedule number. One override at a time is
 * current; it comes from the active overrides and is replaced or cleared as overrides are added or
 * removed. Opening, closing and changes of the current override raise events through the event
 * dispatcher, while the plain Set methods change values silently.
 */
namespace Dorroza.State
{
    internal class Station : IStationInternal
    {
        private int? _capacity;

        private IStationCapacityOverride? _capacityOverride;

        private readonly Dictionary<int, IStationCapacityOverride> _capacityOverrides;

        private readonly IEventDispatcher _eventDispatcher;

        private bool _isOpen;
        
        private readonly int _number;

        private int? _reactionTime;

        private int? _releasedItems;

        private int? _rerouteStation;

        private StationType _type;

        public Station(int number, StationType type, bool isOpen, int? rerouteStation, int? reactionTime,
            int? releasedItems, int? capacity, IEnumerable<IStationCapacityOverride> capacityOverrides, IEventDispatcher eventDispatcher)
        {
            _capacity = capacity;
            // If several overrides are active, the first in the given order becomes current; the
            // others are kept only in the dictionary.
            _capacityOverride = capacityOverrides.FirstOrDefault(o => o.Active);
            // ToDictionary throws if two overrides share a schedule number.
            _capacityOverrides = capacityOverrides.ToDictionary(o => o.CapacitySchedule);
            _eventDispatcher = eventDispatcher;
            _isOpen = isOpen;
            _number = number;
            _reactionTime = reactionTime;
            _releasedItems = releasedItems;
            _rerouteStation = rerouteStation;
            _type = type;
        }

        public int? Capacity => _capacity;

        public IStationCapacityOverride? CapacityOverride => _capacityOverride;

        /// <summary>
        /// Builds a new list on each read.
        /// </summary>
        public IReadOnlyList<IStationCapacityOverride> CapacityOverrides => [.. _capacityOverrides.Values];

        public bool IsOpen => _isOpen;

        public int Number => _number;

        public int? ReactionTime => _reactionTime;

        public int? ReleasedItems => _releasedItems;

        public int? RerouteStation => _rerouteStation;

        public StationType Type => _type;

        public event Action? CapacityOverrideChanged;
        
        public event Action<bool>? IsOpenChanged;

        public void AddCapacityOverride(IStationCapacityOverride @override)
        {
            _capacityOverrides.Add(@override.CapacitySchedule, @override);

            // An active override becomes current even when another active one already is.
            if (@override.Active) SetCapacityOverride(@override);
        }

        public void Close(int rerouteStation)
        {
            _isOpen = false;
            // Close stores the reroute target and Open clears it, so the target set here lasts
            // until the next Open.
            _rerouteStation = rerouteStation;

            RaiseIsOpenChanged(false);
        }

        public IStationCapacityOverride? GetCapacityOverride(int capacitySchedule)
        {
            _capacityOverrides.TryGetValue(capacitySchedule, out var @override);

            return @override;
        }

        public void Open()
        {
            _isOpen = true;
            _rerouteStation = null;

            RaiseIsOpenChanged(true);
        }

        public void RemoveCapacityOverride(int capacitySchedule)
        {
            _capacityOverrides.Remove(capacitySchedule, out var @override);

            // Only clears the current override when the removed one was active and current; its
            // event is raised only then.
            if (@override!.Active && ReferenceEquals(@override, _capacityOverride)) SetCapacityOverride(null);
        }

        public void SetCapacity(int? capacity) => _capacity = capacity;

        public void SetReactionTime(int? reactionTime) => _reactionTime = reactionTime;

        public void SetReleasedItems(int? releasedItems) => _releasedItems = releasedItems;

        public void SetType(StationType type) => _type = type;

        private void RaiseCapacityOverrideChanged()
        {
            // The handler is copied first, so the dispatched delegate is the subscriber list at
            // the moment of raising.
            var handler = CapacityOverrideChanged;
            if (handler is not null) _eventDispatcher.Dispatch(handler);
        }

        private void RaiseIsOpenChanged(bool isOpen)
        {
            var handler = IsOpenChanged;
            if (handler is not null) _eventDispatcher.Dispatch(() => handler(isOpen));
        }

        private void SetCapacityOverride(IStationCapacityOverride? @override)
        {
            // The event fires on every call, even if the same override is set again.
            _capacityOverride = @override;

            RaiseCapacityOverrideChanged();
        }
    }
}
