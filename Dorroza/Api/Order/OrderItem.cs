/*
 * One item within an Order as reported back, with its own lifecycle times, workflow match,
 * production items and nested modifiers.
 */
namespace Dorroza.Api.Order;

public class OrderItem
{
    public Guid Id { get; set; }
    public string? Name { get; set; }
    public DateTimeOffset? CanceledTime { get; set; }
    public bool ExcludedFromTiming { get; set; }
    public DateTimeOffset? FinishedTime { get; set; }
    public string? Guest { get; set; }
    public bool Ignored { get; set; }
    public int? Item { get; set; }
    public bool ManuallyReleased { get; set; }
    public string? Notes { get; set; }
    public decimal Price { get; set; }
    /// <summary>
    /// May be null rather than an empty array, so readers must check before iterating.
    /// </summary>
    public ProductionItemDetails[]? ProductionItems { get; set; }
    public int Quantity { get; set; }
    public DateTimeOffset? ReleasedTime { get; set; }
    public string? SourceGroupId { get; set; }
    public string? SourceId { get; set; }
    public DateTimeOffset? StartedTime { get; set; }
    public bool WorkflowMatched { get; set; }
    public int? WorkflowNumber { get; set; }

    /// <summary>
    /// Same tree shape as OrderItemModifier.Modifiers, and likewise may be null.
    /// </summary>
    public OrderItemModifier[]? Modifiers { get; set; }
}
