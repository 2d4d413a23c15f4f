namespace Dorroza.Components.Device;

public static class VersionExtensions
{
    /// <summary>
    /// The version as the device shows it: major.minor.build, with the build left out when the
    /// version has none.
    /// </summary>
    public static string ToFormattedString(this Version version) =>
        version.ToString(version.Build >= 0 ? 3 : 2);
}
