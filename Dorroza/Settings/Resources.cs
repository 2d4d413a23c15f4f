namespace Dorroza.Settings;

/// <summary>
/// The texts of the settings.
/// </summary>
internal static class Resources
{
    internal static string AtLeastOneDeviceIsRequired => "At least one device is required.";

    internal static string Unknown => "Unknown";
}
