/*
 * Describes an advance order: the inherited new-order fields plus a required Id, site,
 * application, status and timestamps.
 */
using System.Text.Json.Serialization;

namespace Dorroza.Api.Order;

public class AdvanceOrder : NewOrder
{
    public Guid Application { get; set; }
    public required Guid Id { get; set; }
    public DateTimeOffset ReceivedTime { get; set; }
    /// <summary>
    /// Always serialized, so Received, the enum's default value, is still written.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.Never)]
    public AdvanceOrderStatus Status { get; set; }
    public Guid Site { get; set; }

    public DateTimeOffset? CanceledTime { get; set; }
    public DateTimeOffset? QueuedTime { get; set; }
    public DateTimeOffset UpdatedTime { get; set; }
}
