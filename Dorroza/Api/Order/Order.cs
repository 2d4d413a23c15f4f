/*
 * Read view of an order: identity, brand and site, channel and destination, timing thresholds,
 * lifecycle timestamps, status, source identifiers, items and extra data. Items hold OrderItem
 * entries, which nest OrderItemModifier trees, and each order event class carries one of these
 * orders. Most timestamps are nullable and may be absent, while ReceivedTime,
 * InitialExpectedFinishTime and UpdatedTime are plain values; Items and ExtendedData start empty
 * rather than null.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Dorroza.Api.Order;

public class Order
{
    // Standard

    public Guid Id { get; set; }
    public string? Name { get; set; }
    public Guid Brand { get; set; }
    public Guid Site { get; set; }
    public Guid? Application { get; set; }

    public DateTimeOffset? CanceledTime { get; set; }
    public string? ChannelName { get; set; }
    public int? ChannelNumber { get; set; }
    public string? DestinationName { get; set; }
    public int? DestinationNumber { get; set; }
    public TimeSpan? EarlyThreshold { get; set; }
    public string? Employee { get; set; }
    public DateTimeOffset? ExpectedFinishTime { get; set; }
    public DateTimeOffset? FinishedTime { get; set; }
    public DateTimeOffset? FulfilledTime { get; set; }
    /// <summary>
    /// Non-nullable, unlike ExpectedFinishTime, whose earlier value
    /// OrderExpectedFinishTimeChangedEvent reports when it changes.
    /// </summary>
    public DateTimeOffset InitialExpectedFinishTime { get; set; }
    
    public TimeSpan? LateThreshold { get; set; }
    public bool ManuallyReleased { get; set; }
    public string? Phone { get; set; }
    public int? Priority { get; set; }
    public DateTimeOffset? ReadyTime { get; set; }
    public DateTimeOffset ReceivedTime { get; set; }
    public DateTimeOffset? ReleasedTime { get; set; }
    public DateTimeOffset? RequestedFinishTime { get; set; }
    public DateTimeOffset? StartedTime { get; set; }

    /// <summary>
    /// Always serialized, so Received, the enum default, is not dropped by a writer set to skip
    /// default values.
    /// </summary>
    [JsonIgnore( Condition = JsonIgnoreCondition.Never )]
    public OrderStatus Status { get; set; }

    public string? SourceChannelId { get; set; }
    public string? SourceChannelName { get; set; }
    public string? SourceDeviceId { get; set; }
    public string? SourceId { get; set; }
    public bool SendGuestNotifications { get; set; }
    public string? Table { get; set; }
    public TimeSpan? TargetThreshold { get; set; }
    public DateTimeOffset UpdatedTime { get; set; }

    // ViewItem

    public OrderItem[] Items { get; set; } = [];

    // View Extras

    public Dictionary<string, string> ExtendedData { get; set; } = new();
}
