/*
 * Named setting holding label strings and visibility flags for Expo, Fulfillment and Make buttons;
 * labels are plain strings and flags plain booleans, with no initializers.
 */
namespace Dorroza.Settings.Site;

public class ButtonConfig : NamedSetting
{
    public string ExpoDoneLabel { get; set; }

    public bool ExpoPrintVisible { get; set; }

    public string ExpoReadyLabel { get; set; }

    public bool ExpoReadyVisible { get; set; }

    public string ExpoReleaseLabel { get; set; }

    public string FulfillmentDoneLabel { get; set; }

    public string FulfillmentReadyLabel { get; set; }

    public bool FulfillmentReadyVisible { get; set; }

    public string MakeDoneLabel { get; set; }
}
