namespace Dorroza.Api.Order;

/// <summary>
/// The state of one production step (make or expo) of an order item, as the API reports it.
/// </summary>
public class ProductionItemDetails
{
    public ProductionItemType Type { get; set; }
    public int StationNumber { get; set; }
    public string StationName { get; set; } = string.Empty;
    public int StepNumber { get; set; }
    public string StepName { get; set; } = string.Empty;
    public int Quantity { get; set; }
    public int Duration { get; set; }
    public ProductionItemStatus Status { get; set; }
    public bool ExpoOnly { get; set; }
    public ProductionItemStatus? MakeStatus { get; set; }
    public DateTimeOffset? MakeFinishedTime { get; set; }
    public DateTimeOffset? ReleasedTime { get; set; }
    public DateTimeOffset? StartedTime { get; set; }
    public DateTimeOffset? FinishedTime { get; set; }
    public DateTimeOffset? RecalledTime { get; set; }
    public DateTimeOffset? CanceledTime { get; set; }
    public DateTimeOffset SyncTime { get; set; }
}
