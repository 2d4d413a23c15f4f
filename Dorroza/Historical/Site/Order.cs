using System;
using System.Collections.Generic;

namespace Dorroza.Historical.Site;
/// <summary>
/// Site specific
/// </summary>
public class Order
{
    /// <summary>
    /// The time the order was created.
    /// </summary>
    public DateTimeOffset CreatedTime { get; set; }
    /// <summary>
    /// A descriptive name of the channel of the order.
    /// </summary>
    public string ChannelName { get; set; }
    /// <summary>
    /// A user defined number identifying the channel of the order.
    /// </summary>
    public int? ChannelNumber { get; set; }
    /// <summary>
    /// A descriptive name for the location where the order is to be released.
    /// </summary>
    public string DestinationName { get; set; }
    /// <summary>
    /// A user defined number identifying the location where the order is to be released.
    /// </summary>
    public int? DestinationNumber { get; set; }
    /// <summary>
    /// A time threshold relative to the expected release time, beyond which the order is considered early
    /// </summary>
    public TimeSpan? EarlyThreshold { get; set; }
    /// <summary>
    /// A person associated with the making of the order.
    /// </summary>
    public string Employee { get; set; }
    /// <summary>
    /// The order's unique id
    /// </summary>
    public Guid Id { get; set; }
    /// <summary>
    /// The time the order was expected to be released at creation.
    /// </summary>
    public DateTimeOffset InitialExpectedFinishTime { get; set; }
    /// <summary>
    /// The time the order's make timer was expected to start at creation.
    /// </summary>
    public DateTimeOffset InitialExpectedReleaseTime { get; set; }
    /// <summary>
    /// The time the order was expected to be released at creation.
    /// </summary>
    public DateTimeOffset InitialExpectedStartTime { get; set; }
    /// <summary>
    /// A descriptive name for the guest for whom the order is being made.
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// The collection of items originally defined for the order.
    /// </summary>
    public List<OrderItem> Items { get; set; }
    /// <summary>
    /// A time threshold relative to the expected release time, beyond which the order is considered fired.
    /// </summary>
    public TimeSpan? LateThreshold { get; set; }
    /// <summary>
    /// A phone number for the guest for whom the order is being made.
    /// </summary>
    public string Phone { get; set; }
    /// <summary>
    /// A lower number indicates a higher priority.  Can be positive or negative.
    /// </summary>
    public int? Priority { get; set; }
    /// <summary>
    /// Time the order was designated to be released and available for making.
    /// </summary>
    public DateTimeOffset? RequestedTime { get; set; }
    /// <summary>
    /// The ID of the original source order when created by KDS, or null.
    /// </summary>
    public string SourceChannelId { get; set; }
    /// <summary>
    /// A descriptive name of the channel of the original source order when created by KDS, or null.
    /// </summary>
    public string SourceChannelName { get; set; }
    /// <summary>
    /// The ID of the device that created the order when created by KDS, or null.
    /// </summary>
    public string SourceDeviceId { get; set; }
    /// <summary>
    /// The ID of the original source order when created by KDS, or null.
    /// </summary>
    public string SourceId { get; set; }
    /// <summary>
    /// The ID generated at the terminal where the order was initially created.
    /// </summary>
    public string IntegrationOrderId { get; set; }
    /// <summary>
    /// The time the order was syncronized to MongoDB.
    /// </summary>
    public DateTimeOffset SyncTime { get; set; }
    /// <summary>
    /// A descriptive to identify the table where the order is being consumed.
    /// </summary>
    public string Table { get; set; }
    /// <summary>
    /// The percentag relative to the release / start / finish times defined whether the order is deemed ontime.
    /// </summary>
    public TimeSpan? TargetThreshold { get; set; }
    /// <summary>
    /// The ID of the application that created the order or null.
    /// When a channel is not specified for an order and the device that created
    /// the order is not associated with a channel, KDS behavior will fall back to the
    /// DefaultChannel setting for an application.  Should an application not be found
    /// shared DefaultChannel setting across all applications will be used.
    /// </summary>
    public Guid? Application { get; set; }
    /// <summary>
    /// Indicates whether the order should send guest notifications. When false, no notifications are
    /// sent for the order regardless of guest notification settings.
    /// </summary>
    public bool SendGuestNotifications { get; set; } = true;
    /// <summary>
    /// Extended (aka Custom) Data Fields
    /// </summary>
    public Dictionary<string, string> ExtendedData { get; set; }
}
