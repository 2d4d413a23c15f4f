/*
 * Immutable description of one modifier on an order item, filled once through the constructor and
 * exposed through read-only properties. Only Details can be set afterwards, so modifiers can nest
 * into a tree. SubstituteModifiersCommandHandler copies the scalar fields of one instance into a
 * new OrderItemModifier.
 */
namespace Dorroza.Ordering.State.Commands;

public class CommandOrderItemModifier
{
    private readonly string _description;
    private readonly Guid _id;
    private readonly Guid _itemId;
    private readonly Guid? _modifierCodeId;
    private readonly Guid _modifierGroupId;
    private readonly Guid _parentEntryId;
    private readonly decimal _price;
    private readonly int _quantity;

    public string Description => _description;

    public Guid Id => _id;

    public Guid ItemId => _itemId;

    public Guid? ModifierCodeId => _modifierCodeId;

    public Guid ModifierGroupId => _modifierGroupId;

    public Guid ParentEntryId => _parentEntryId;

    public decimal Price => _price;

    public int Quantity => _quantity;

    /// <summary>
    /// This is the only settable member, so nested modifiers can be attached after construction. It
    /// stays null until something assigns it.
    /// </summary>
    public List<CommandOrderItemModifier>? Details { get; set; }

    /// <summary>
    /// The parameter order differs from the field order: description follows the four ids and comes
    /// before quantity and price, so positional callers must follow this signature.
    /// </summary>
    public CommandOrderItemModifier(
        Guid id,
        Guid itemId,
        Guid? modifierCodeId,
        Guid modifierGroupId,
        Guid parentEntryId,
        string description,
        int quantity,
        decimal price)
    {
        _description = description;
        _id = id;
        _itemId = itemId;
        _modifierCodeId = modifierCodeId;
        _modifierGroupId = modifierGroupId;
        _parentEntryId = parentEntryId;
        _price = price;
        _quantity = quantity;
    }
}
