/*
 * Carries the data for a new order: identity, name, contact and table details, channel and
 * destination references, source and integration ids, free-form extended data, optional automation
 * timings and the order's line items.
 */
using System.ComponentModel.DataAnnotations;
using Dorroza.DataAnnotations;
using Dorroza.Settings.DataAnnotations;

namespace Dorroza.State.Services;

/// <summary>
/// Channel and destination each need a number or, without one, a name.
/// </summary>
public class NewOrder
{
    public Guid? Application { get; set; }
    public bool WasAdvanceOrder { get; set; }
    /// <summary>
    /// Example: ChannelNumber 3 with no name passes, while both values null trips both rules. The
    /// destination pair works the same way.
    /// </summary>
    [RequiredWhen(nameof(ChannelNumber), null)]
    public string? ChannelName { get; set; }
    [RequiredWhen(nameof(ChannelName), null)]
    [Setting(Type = "OrderingChannel")]
    public int? ChannelNumber { get; set; }
    [RequiredWhen(nameof(DestinationNumber), null)]
    public string? DestinationName { get; set; }
    [RequiredWhen(nameof(DestinationName), null)]
    [Setting]
    public int? DestinationNumber { get; set; }
    public string? Employee { get; set; }
    public Guid Id { get; set; }
    /// <summary>
    /// A null or empty list fails validation, and each item is marked for nested validation.
    /// </summary>
    [Required]
    [MinLength(1)]
    [ValidateObject]
    public List<NewItem> Items { get; set; }
    [Required]
    public string Name { get; set; }
    public string? Phone { get; set; }
    public DateTimeOffset? RequestedTime { get; set; }
    /// <summary>
    /// Guest notifications default to on, so a caller must set false to suppress them.
    /// </summary>
    public bool SendGuestNotifications { get; set; } = true;
    public string? SourceId { get; set; }
    public string? IntegrationOrderId { get; set; }
    public string? SourceChannelId { get; set; }
    public string? SourceChannelName { get; set; }
    public string? SourceDeviceId { get; set; }
    public string? Table { get; set; }
    public Dictionary<string, string>? ExtendedData { get; set; }
    public NewOrderAutomation? Automation { get; set; }
}
