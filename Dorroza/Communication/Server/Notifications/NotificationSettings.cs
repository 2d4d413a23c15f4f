using System;
using System.Net.Http;

namespace Dorroza.Communication.Server.Notifications;

/// <summary>
///     The configuration model for a notification channel. Carries the channel's
///     endpoint location and whether the channel is active.
/// </summary>
public class NotificationSettings
{
    /// <summary>
    ///     The base location of the notification service or endpoint used by this
    ///     channel.
    /// </summary>
    public Uri ServerUrl { get; set; }

    /// <summary>
    ///     Indicates whether the notification channel is active. Defaults to
    ///     <see langword="true" />.
    /// </summary>
    public bool Enabled { get; set; } = true;
}
