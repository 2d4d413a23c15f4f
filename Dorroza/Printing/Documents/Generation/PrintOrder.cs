/*
 * Holds one order for printing: its creation time, channel, destination, customer and table
 * details, a requested finish time, its source and its items.
 */
namespace Dorroza.Printing.Documents.Generation;

internal class PrintOrder
{
    public Guid Id { get; set; }
    public DateTimeOffset Created { get; set; }
    public string? ChannelName { get; set; }
    public int? ChannelNumber { get; set; }
    public string? DestinationName { get; set; }
    public int? DestinationNumber { get; set; }
    public string? Employee { get; set; }
    public string? Name { get; set; }
    public string? Phone { get; set; }
    public string? Table { get; set; }
    public DateTimeOffset? RequestedFinishTime { get; set; }
    public string? SourceDeviceId { get; set; }
    public string? SourceId { get; set; }
    /// <summary>
    /// Starts as an empty list, so a new order's Items is not null unless a caller sets it so.
    /// </summary>
    public List<PrintItem> Items { get; set; } = [];
}
