/*
 * Base for order entries that carry a tree of modifiers, where each modifier may hold nested
 * modifiers of its own. Lookups and quantity changes search the whole tree depth-first with
 * Traverse, so callers can address any modifier by id at any depth. Deletion uses the same search
 * to find the modifier's parent. Totals fold modifier prices into the entry price, and refunds
 * pass to the top-level modifiers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorroza.Ordering.State
{
    internal abstract class ItemWithModifiers : OrderEntry, IItemWithModifiers
    {
        private readonly List<OrderItemModifier> _modifiers;

        protected ItemWithModifiers(OrderEntryType type) : base(type)
        {
            _modifiers = new List<OrderItemModifier>();
        }

        protected ItemWithModifiers(OrderEntryType type, Guid entryId, Guid itemId,
            string description,
            int quantity, decimal price, List<OrderItemModifier> modifiers) : base(type, entryId, itemId,
            description, quantity, price)
        {
            // The caller's list is stored as given rather than copied, so later changes the caller
            // makes to that list show up here.
            _modifiers = modifiers;
        }


        protected ItemWithModifiers(ItemWithModifiers source) : base(source)
        {
            _modifiers = new List<OrderItemModifier>(source._modifiers.Count);
            foreach (var item in source._modifiers)
            {
                // Each modifier is cloned rather than shared, so the new entry holds its own
                // modifier instances.
                _modifiers.Add(item.Clone());
            }
        }

        internal void AddModifier(OrderItemModifier modifier)
        {
            _modifiers.Add(modifier);
        }
        

        internal void DecrementModifierQuantity(Guid id, int quantityToRemove)
        {
            // Casts back to the concrete type to reach its internal mutators; an id not found
            // anywhere in the tree does nothing.
            var modifier = (OrderItemModifier)GetModifier(id);
            if (modifier != null) modifier.DecrementQuantity(quantityToRemove);
        }

        internal void DeleteModifier(OrderItemModifier modifier)
        {
            // A top-level modifier is removed straight from this list. Otherwise the tree is
            // searched for the modifier's ParentEntryId, and the deletion is handed to that
            // parent.
            var found = _modifiers.FirstOrDefault(i => i.Id == modifier.Id);
            if (found != null)
            {
                _modifiers.Remove(modifier);
            }
            else
            {
                Guid? parent = null;
                foreach (var item in _modifiers.Traverse(i => i.Modifiers))
                {
                    if (item.Id == modifier.Id)
                    {
                        parent = item.ParentEntryId;
                        break;
                    }
                }

                if (parent != null)
                {
                    if (parent == Id)
                    {
                        DeleteModifier(modifier);
                    }
                    else
                    {
                        // A nested parent is looked up anywhere in the tree and asked to remove
                        // the modifier from its own list.
                        var recursive = (OrderItemModifier)GetModifier(parent.Value);

                        recursive?.DeleteModifier(modifier);
                    }
                }
            }
        }

        public IOrderItemModifier? GetModifier(Guid id)
        {
            foreach (var item in _modifiers.Traverse(i => i.Modifiers))
            {
                if (item.Id == id) return item;
            }

            return null;
        }

        /// <summary>
        /// Counts modifiers at every depth: for example, two top-level modifiers, one of which has
        /// three children, gives 5.
        /// </summary>
        public int GetRecursiveModifierCount()
        {
            return GetRecursiveModifierCount(Modifiers);
        }

        internal void IncrementModifierQuantity(Guid id, int quantityToAdd)
        {
            var modifier = (OrderItemModifier)GetModifier(id);
            if (modifier != null) modifier.IncrementQuantity(quantityToAdd);
        }

        private int GetRecursiveModifierCount(IEnumerable<OrderItemModifier> modifiers)
        {
            var result = 0;
            foreach (var modifier in modifiers)
            {
                result += GetRecursiveModifierCount(modifier.Modifiers) + 1;
            }

            return result;
        }

        /// <summary>
        /// Refunds the entry itself first, then each top-level modifier; deeper levels are left to
        /// each modifier's own MakeRefund.
        /// </summary>
        internal override void MakeRefund()
        {
            base.MakeRefund();

            foreach (var modifier in _modifiers)
            {
                modifier.MakeRefund();
            }
        }
        
        

        public IReadOnlyList<OrderItemModifier> Modifiers => _modifiers;
        /// <summary>
        /// The explicit interface implementation exposes the same list under the interface element
        /// type.
        /// </summary>
        IReadOnlyList<IOrderItemModifier> IItemWithModifiers.Modifiers => _modifiers;

        public decimal PriceWithModifiers
        {
            get
            {
                var value = Price;
                if (Modifiers.Count > 0)
                {
                    // Modifier prices count per unit of this entry, so they are multiplied by
                    // Quantity while Price is not. For example, price 10, quantity 2 and modifiers
                    // of 1.50 and 0.50 give 10 + 2 × 2.00 = 14.
                    value += Quantity * Modifiers.Sum(i => i.PriceWithModifiers);
                }
                return value;
            }
        }
    }
}
