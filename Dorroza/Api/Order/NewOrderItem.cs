/*
 * One line of a new order, with price, quantity and an optional tree of modifiers.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dorroza.Api.Order;

public class NewOrderItem
{
    public string? Guest { get; set; }

    public bool Ignore { get; set; }

    public List<NewOrderItemModifier>? Modifiers { get; set; }

    public required string Name { get; set; }

    public string? Notes { get; set; }

    public required decimal Price { get; set; }

    public required int Quantity { get; set; }

    public string? SourceGroupId { get; set; }

    public string? SourceId { get; set; }

    /// <summary>
    /// Copies every field; with includeModifiers true the modifier tree is cloned deeply and null
    /// stays null, while with false Modifiers becomes an empty list, so an item with two modifiers
    /// clones to one with none.
    /// </summary>
    public NewOrderItem Clone( bool includeModifiers = true ) => new NewOrderItem
    {
        Guest = Guest,
        Ignore = Ignore,
        Modifiers = includeModifiers ? Modifiers?.Select( m => m.Clone() ).ToList() : new List<NewOrderItemModifier>(),
        Name = Name,
        Notes = Notes,
        Price = Price,
        Quantity = Quantity,
        SourceGroupId = SourceGroupId,
        SourceId = SourceId,
    };
}
