/*
 * Data objects for expected timing, nested as an order, then its items, then each item's stations;
 * two order variants add an Id or a Recalculate flag.
 */
using System;

namespace Dorroza.State
{
    public class OrderTiming : ExpectedTiming
    {
        private OrderItemTiming[]? _items;
        public int? Rank { get; set; }

        public OrderItemTiming[]? Items
        {
            get => _items;
            // An empty array is stored as null, so readers only need a null check.
            set => _items = value is null || value.Length == 0 ? null : value;
        }
    }

    public class OrderItemTiming : ExpectedTiming
    {
        public Guid Id { get; set; }
        public StationTiming[] Stations { get; set; } = Array.Empty<StationTiming>();
    }

    public class StationTiming : ExpectedTiming
    {
        public int Station { get; set; }
    }

    public class OrderTimingWithId : OrderTiming
    {
        public Guid Id { get; set; }
    }

    public class OrderTimingWithRecalculate : OrderTiming
    {
        public bool Recalculate { get; set; }
    }
}
