/*
 * An order's totals, items, payments and surcharges, plus the selection state the view keeps
 * across them. Selecting something of one kind clears the selections of the other kinds, while
 * several things of the same kind can stay selected together unless clearSelections is passed.
 * Each setter clears with notify false first so that SelectionsChanged is raised at most once, at
 * its end, and the Selected lists are rebuilt on every read.
 */
namespace Dorroza.Shell.Models.OrderViews
{
    public class OrderView
    {
        public decimal Balance { get; set; }

        public bool Closed { get; set; }

        public Guid DestinationId { get; set; }

        public string DestinationName { get; set; }

        public Guid Id { get; set; }

        public List<OrderItemView> Items { get; set; } = new List<OrderItemView>();

        public string Name { get; set; }

        public int OrdinalNumber { get; set; }

        public List<OrderPaymentView> Payments { get; set; } = new List<OrderPaymentView>();

        public bool Refund { get; set; }

        public decimal Subtotal { get; set; }

        public string Summary { get; set; }

        public List<OrderSurchargeView> Surcharges { get; set; } = new List<OrderSurchargeView>();

        public decimal Tax { get; set; }

        public bool TaxExempt { get; set; }

        public decimal Total { get; set; }

        /// <summary>
        /// Sendable while open if any item is neither voided nor already sent.
        /// </summary>
        public bool CanSend => !Closed && Items.Any(i => !i.Voided && !i.IsSent);

        /// <summary>
        /// A Balance at or below zero, including a negative one, allows closing.
        /// </summary>
        public bool CanClose => !Closed && Balance <= 0.0M;

        public bool CanDeleteItems => !Closed && Items.Any(i => i.CanDelete);

        public bool CanHoldItems => !Closed;

        public bool CanReleaseItems => !Closed;

        public bool CanDeleteAllItems => !Closed;

        /// <summary>
        /// Needs more than one distinct non-null Seat: seats 1, 1 and 2 give two and allow a split;
        /// items with no seat are ignored.
        /// </summary>
        public bool CanSplitBySeat => Items.Where(i => i.Seat != null).Select(i => i.Seat).Distinct().Count() > 1;

        public event EventHandler SelectionsChanged;

        public void NotifySelectionsChanged()
        {
            // Does nothing when no handler is subscribed.
            if (SelectionsChanged != null)
                SelectionsChanged(this, new EventArgs());
        }

        public List<OrderItemView> SelectedItems => Items.Where(i => i.Selected).ToList();

        /// <summary>
        /// Walks every item's modifier tree whether or not the item is selected, listing each
        /// selected modifier before its selected descendants; children of unselected modifiers are
        /// still searched.
        /// </summary>
        public List<OrderItemModifierView> SelectedModifiers
        {
            get
            {
                var modifiers = new List<OrderItemModifierView>();
                foreach (var orderItem in Items)
                {
                    var selectedModifiers = GetSelectedModifiers(orderItem.Modifiers);
                    modifiers.AddRange(selectedModifiers);
                }
                return modifiers;
            }
        }

        public List<OrderPaymentView> SelectedPayments => Payments.Where(i => i.Selected).ToList();

        public List<OrderSurchargeView> SelectedSurcharges => Surcharges.Where(i => i.Selected).ToList();
            
        public void SetItemSelection(Guid orderItemId, bool selected, bool clearSelections, bool notify)
        {
            if (clearSelections)
                ClearSelections(false);

            // Selecting clears the other items' direct modifiers, every payment and every
            // surcharge, but leaves other items selected and this item's own modifiers as they
            // are. Deselecting touches only this item.
            if (selected)
            {
                foreach (var otherOrderItem in Items.Where(i => i.Id != orderItemId).ToList())
                    otherOrderItem.Modifiers.ForEach(i => i.Selected = false);
                if (Payments.Any())
                    Payments.ForEach(i => i.Selected = false);
                if (Surcharges.Any())
                    Surcharges.ForEach(i => i.Selected = false);
            }

            // An unknown id changes nothing here, yet any clearing above has already run and
            // notify still fires.
            var orderItem = Items.FirstOrDefault(i => i.Id == orderItemId);
            if (orderItem != null)
                orderItem.Selected = selected;
            if (notify)
                NotifySelectionsChanged();
        }

        public void SetModifierSelection(Guid orderItemId, Guid orderModifierId, bool selected, bool clearSelections, bool notify)
        {
            if (clearSelections)
                ClearSelections(false);

            // Selecting a modifier deselects every other item with its direct modifiers, plus
            // payments and surcharges; the owning item's flag and its other modifiers stay
            // unchanged.
            if (selected)
            {
                foreach (var otherOrderItem in Items.Where(i => i.Id != orderItemId).ToList())
                {
                    otherOrderItem.Selected = false;
                    otherOrderItem.Modifiers.ForEach(i => i.Selected = false);
                }
                if (Payments.Any())
                    Payments.ForEach(i => i.Selected = false);
                if (Surcharges.Any())
                    Surcharges.ForEach(i => i.Selected = false);
            }

            // Every item with a matching Id is searched, so duplicate item ids are all visited.
            var orderItems = Items.Where(i => i.Id == orderItemId).ToList();
            foreach (var orderItem in orderItems)
                SetModifierSelection(orderItem.Modifiers, orderModifierId, selected);

            if (notify)
                NotifySelectionsChanged();
        }

        /// <summary>
        /// Depth-first search that stops at the first match on the current level and otherwise
        /// recurses into each child list. For A with child B, the top level holds no B, so B is
        /// found among A's children.
        /// </summary>
        private void SetModifierSelection(List<OrderItemModifierView> modifiers, Guid orderModifierId, bool selected)
        {
            var orderModifier = modifiers.FirstOrDefault(i => i.Id == orderModifierId);
            if (orderModifier != null)
                orderModifier.Selected = selected;
            else
            {
                foreach (var orderItemModifier in modifiers)
                {
                    SetModifierSelection(orderItemModifier.Modifiers, orderModifierId, selected);
                }
            }
        }

        public void SetPaymentSelection(Guid paymentId, bool selected, bool clearSelections, bool notify)
        {
            if (clearSelections)
                ClearSelections(false);

            // Selecting a payment deselects every item, its direct modifiers and every surcharge;
            // other payments stay selected.
            if (selected)
            {
                foreach (var orderItem in Items)
                {
                    orderItem.Selected = false;
                    orderItem.Modifiers.ForEach(i => i.Selected = false);
                }
                if (Surcharges.Any())
                    Surcharges.ForEach(i => i.Selected = false);
            }

            var payment = Payments.FirstOrDefault(i => i.Id == paymentId);
            if (payment != null)
                payment.Selected = selected;
            if (notify)
                NotifySelectionsChanged();
        }

        public void SetSurchargeSelection(Guid surchargeId, bool selected, bool clearSelections, bool notify)
        {
            if (clearSelections)
                ClearSelections(false);

            // Mirrors payment selection: items, their direct modifiers and payments are cleared,
            // while other surcharges stay.
            if (selected)
            {
                foreach (var orderItem in Items)
                {
                    orderItem.Selected = false;
                    orderItem.Modifiers.ForEach(i => i.Selected = false);
                }
                if (Payments.Any())
                    Payments.ForEach(i => i.Selected = false);
            }

            var surcharge = Surcharges.FirstOrDefault(i => i.Id == surchargeId);
            if (surcharge != null)
                surcharge.Selected = selected;
            if (notify)
                NotifySelectionsChanged();
        }

        public void ClearSelections(bool notify)
        {
            // Only each item's direct modifiers are reset; modifiers nested below them keep their
            // Selected flag.
            foreach (var orderItem in Items)
            {
                orderItem.Selected = false;
                orderItem.Modifiers.ForEach(i => i.Selected = false);               
            }
            Payments.ForEach(i => i.Selected = false);
            Surcharges.ForEach(i => i.Selected = false);
            if (notify)
                NotifySelectionsChanged();
        }

        private List<OrderItemModifierView> GetSelectedModifiers(List<OrderItemModifierView> modifiers)
        {
            var selectedModifiers = new List<OrderItemModifierView>();
            foreach (var modifier in modifiers)
            {
                if (modifier.Selected)
                    selectedModifiers.Add(modifier);
                selectedModifiers.AddRange(GetSelectedModifiers(modifier.Modifiers));
            }
            return selectedModifiers;
        }
    }
}
