/*
 * A modifier on an order item with its own workflow match and production items; Modifiers nests
 * further modifiers and, like ProductionItems, may be null.
 */
namespace Dorroza.Api.Order;

public class OrderItemModifier
{
    public Guid Id { get; set; }
    public int? Item { get; set; }
    public string? Name { get; set; }
    public decimal Price { get; set; }
    public ProductionItemDetails[]? ProductionItems { get; set; }
    public int Quantity { get; set; }
    public OrderItemModifier[]? Modifiers { get; set; }
    public bool WorkflowMatched { get; set; }
    public int? WorkflowNumber { get; set; }
    public string? SourceGroupId { get; set; }
    public string? SourceId { get; set; }
}
