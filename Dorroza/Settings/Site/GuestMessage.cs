/*
 * Named guest message: body text, a TextTrigger, optional threshold and delay, and destinations
 * with a flag for limiting by destination.
 */
using System.Collections.Generic;
using Dorroza.Messaging;

namespace Dorroza.Settings.Site;

public class GuestMessage : NamedSetting
{
    public string Body { get; set; }

    public List<int> Destinations { get; set; }

    public bool LimitedByDestination { get; set; }

    public int? Threshold { get; set; }

    public TextTrigger Trigger { get; set; }

    public int? Delay { get; set; }
}
