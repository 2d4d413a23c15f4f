/*
 * Named integration: an application Guid, a channel limit mode with its channel list, destinations
 * with a limiting flag, an optional system application type, a settings string and a webhook URL.
 */
using System;
using System.Collections.Generic;

namespace Dorroza.Settings.Site;

public class Integration : NamedSetting
{
    public Guid Application { get; set; }

    public ChannelLimitType ChannelLimitType { get; set; }

    public List<int> Channels { get; set; }

    public List<int> Destinations { get; set; }

    public bool LimitedByDestination { get; set; }

    public SystemApplicationType? SystemApplicationType { get; set; }

    public string SystemApplicationSettings { get; set; }

    public string WebhookUrl { get; set; }
}
