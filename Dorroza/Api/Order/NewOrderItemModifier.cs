/*
 * A modifier on a new order item; Modifiers lets modifiers nest to any depth.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dorroza.Api.Order;

public class NewOrderItemModifier
{
    public List<NewOrderItemModifier>? Modifiers { get; set; }

    public required string Name { get; set; }

    public required decimal Price { get; set; }

    public required int Quantity { get; set; }

    public string? SourceGroupId { get; set; }

    public string? SourceId { get; set; }

    /// <summary>
    /// Recurses through the nested modifiers, so the copy shares no lists with the original; a null
    /// Modifiers stays null.
    /// </summary>
    public NewOrderItemModifier Clone() => new NewOrderItemModifier
    {
        Modifiers = Modifiers?.Select( m => m.Clone() ).ToList(),
        Name = Name,
        Price = Price,
        Quantity = Quantity,
        SourceGroupId = SourceGroupId,
        SourceId = SourceId,
    };
}
