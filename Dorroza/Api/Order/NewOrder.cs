/*
 * Input shape for creating an order; Items, Name and SourceChannelName are required, so an object
 * initializer or JSON deserialization without them fails. ExtendedData starts empty and guest
 * notifications default to on.
 */
using System.Collections.Generic;

namespace Dorroza.Api.Order;

public class NewOrder
{
    public string? Employee { get; set; }

    public required List<NewOrderItem> Items { get; set; }

    public required string Name { get; set; }

    public string? Phone { get; set; }

    public DateTimeOffset? RequestedTime { get; set; }

    public required string SourceChannelName { get; set; }

    // Optional

    public string? SourceChannelId { get; set; }
    public string? SourceDeviceId { get; set; }
    public string? SourceId { get; set; }

    public string? Table { get; set; }

    public string? IntegrationOrderId { get; set; }

    public Dictionary<string, string> ExtendedData { get; set; } = new();
    
    public bool SendGuestNotifications { get; set; } = true;
}
