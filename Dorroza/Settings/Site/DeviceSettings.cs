/*
 * Named setting for a device: an API toggle with optional port, display and make-station modes,
 * optional IPEndpoint and Station integers, sound flags per event, an in-progress items flag and
 * an integer Scale.
 */
using System.Text.Json.Serialization;
using Dorroza.Json;

namespace Dorroza.Settings.Site;

public class DeviceSettings : NamedSetting
{
    public bool ApiEnabled { get; set; }

    /// <summary>
    /// Nullable, so a missing port stays null rather than 0.
    /// </summary>
    public int? ApiPort { get; set; }

    public DisplayMode DisplayMode { get; set; }

    public int? IPEndpoint { get; set; }

    public bool LeaderPreferred { get; set; }

    public MakeStationMode MakeStationMode { get; set; }

    public bool SoundWorkReady { get; set; }

    public bool SoundSystemMessage { get; set; }

    public bool SoundScanError { get; set; }

    public bool SoundScanSuccess { get; set; }

    public bool SoundScanWarning { get; set; }

    public int? Station { get; set; }

    public bool InProgressItemsVisible { get; set; }

    public int Scale { get; set; }
}
