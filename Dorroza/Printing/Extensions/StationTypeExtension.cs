namespace Dorroza.Printing.Extensions;

using Dorroza.Site.Settings;

/// <summary>
/// Extensions to station enum.
/// </summary>
internal static class StationTypeExtension
{
    /// <summary>
    /// Extension to test if the station type supports the printer feature. Under any
    /// circumstance, if a station type does not support the printer feature, follow the
    /// default behaviour before the feature was added.
    /// </summary>
    public static bool SupportsPrinter(this StationType type)
    {
        // Ctsmd and Smd stations keep the behaviour they had before printing was added; every
        // other station type, including any added later, reports support.
        if (type == StationType.Ctsmd) return false;
        if (type == StationType.Smd) return false;

        return true;
    }
}
