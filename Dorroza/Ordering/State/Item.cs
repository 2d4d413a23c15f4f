/*
 * Tracks an item's configured availability and its running sold count. Every change raises
 * ItemChanged on a thread-pool task, so callers of the mutators do not wait on subscribers.
 */
using System;
using System.Threading.Tasks;

namespace Dorroza.Ordering.State
{
    internal class Item : IItem
    {
        private readonly Guid _itemId;

        private int? _quantityAvailable;
        private int _quantitySold;

        private bool _unavailable;

        public event EventHandler<ItemChangedEventArgs>? ItemChanged;

        internal Item(Guid itemId)
        {
            _itemId = itemId;
        }

        public Guid ItemId => _itemId;

        public int? QuantityAvailable => _quantityAvailable;

        /// <summary>
        /// Null when no availability limit is set, because nullable arithmetic carries the null
        /// through; for example, 10 available and 3 sold gives 7.
        /// </summary>
        public int? QuantityRemaining => QuantityAvailable - QuantitySold;

        public int QuantitySold => _quantitySold;

        public bool Unavailable => _unavailable;

        internal void AdjustQuantitySold(int adjustment)
        {
            _quantitySold += adjustment;
            ReportChange();
        }

        private void ReportChange()
        {
            var args = new ItemChangedEventArgs(this);
            // Handlers run asynchronously and may see state newer than the change that fired them.
            Task.Run(() => { ItemChanged?.Invoke(this, args); });
        }

        internal void UpdateQuantityAvailable(int? quantityAvailable)
        {
            _quantityAvailable = quantityAvailable;
            // Only an explicit zero marks the item unavailable; both null (no limit) and positive
            // values clear the flag.
            _unavailable = quantityAvailable == 0;
            ReportChange();
        }
    }
}
