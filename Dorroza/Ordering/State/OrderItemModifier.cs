/*
 * Represents a modifier attached to a parent order entry; it can carry its own nested modifiers
 * through the shared ItemWithModifiers base. The group, code and parent entry ids are fixed at
 * construction. Only the split modifier id can change: it starts as the modifier's own id and is
 * replaced through UpdateSplitModifierId. Clone copies these ids and leaves the rest of the
 * copying to the base class.
 */
namespace Dorroza.Ordering.State
{
    internal class OrderItemModifier : ItemWithModifiers, IOrderItemModifier
    {
        private readonly Guid? _modifierCodeId;
        private readonly Guid _modifierGroupId;
        private readonly Guid _parentEntryId;
        /// <summary>
        /// Starts equal to the modifier's own id; UpdateSplitModifierId points it at another id.
        /// </summary>
        private Guid _splitModifierId;
        /// <summary>
        /// The field initializer creates a new empty list in every constructor, including the copy
        /// constructor, so a clone begins with an empty discount list.
        /// </summary>
        private readonly List<IOrderEntryDiscount> _discounts = new List<IOrderEntryDiscount>();

        public Guid? ModifierCodeId
        {
            get { return _modifierCodeId; }
        }

        public Guid ModifierGroupId
        {
            get
            {
                return _modifierGroupId;
            }
        }

        public Guid ParentEntryId
        {
            get
            {
                return _parentEntryId;
            }
        }

        public Guid SplitModifierId
        {
            get { return _splitModifierId; }
        }

        public IReadOnlyList<IOrderEntryDiscount> Discounts { get => _discounts; }

        /// <summary>
        /// Builds a modifier with no nested modifiers by giving the base a new empty list.
        /// </summary>
        internal OrderItemModifier(Guid id, Guid itemId, Guid? modifierCodeId, Guid modifierGroupId, Guid parentEntryId, string description, int quantity, decimal price)
            : base(OrderEntryType.Modifier, id, itemId, description, quantity, price, new List<OrderItemModifier>())
        {
            _modifierCodeId = modifierCodeId;
            _modifierGroupId = modifierGroupId;
            _parentEntryId = parentEntryId;
            _splitModifierId = id;
        }

        /// <summary>
        /// Same as the other constructor, except that the caller supplies the list of nested
        /// modifiers.
        /// </summary>
        internal OrderItemModifier(Guid id, Guid itemId, Guid? modifierCodeId, Guid modifierGroupId, Guid parentEntryId, string description, int quantity, decimal price, List<OrderItemModifier> modifiers)
            : base(OrderEntryType.Modifier, id, itemId, description, quantity, price, modifiers)
        {
            _modifierCodeId = modifierCodeId;
            _modifierGroupId = modifierGroupId;
            _parentEntryId = parentEntryId;
            _splitModifierId = id;
        }
        
        /// <summary>
        /// Copy constructor used by Clone; the readonly ids are copied field by field after the
        /// base copies the entry data.
        /// </summary>
        private OrderItemModifier(OrderItemModifier source)
            : base(source)
        {
            _modifierCodeId = source._modifierCodeId;
            _modifierGroupId = source._modifierGroupId;
            _parentEntryId = source._parentEntryId;
            _splitModifierId = source._splitModifierId;
        }

        internal OrderItemModifier Clone()
        {
            return new OrderItemModifier(this);
        }

        /// <summary>
        /// Lets code that holds an OrderEntry clone a modifier through the base type.
        /// </summary>
        internal override OrderEntry CloneEntry()
        {
            return this.Clone();
        }

        public void UpdateSplitModifierId(Guid splitModifierId)
        {
            _splitModifierId = splitModifierId;
        }
    }
}
