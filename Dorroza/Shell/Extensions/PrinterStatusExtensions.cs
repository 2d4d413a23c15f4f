/*
 * Maps a printer status to its localized display name from Resources; any value not listed,
 * including undefined enum values, maps to the Unknown text.
 */
using Dorroza.Printing.Status;

namespace Dorroza.Shell.Extensions;
internal static class PrinterStatusExtensions
{
    public static string ToName(this PrinterStatus input)
    {
        return input switch
        {
            PrinterStatus.Normal => Resources.Normal,
            PrinterStatus.NonResponsive => Resources.NonResponsive,
            PrinterStatus.NoPaper => Resources.NoPaper,
            PrinterStatus.NotReachable => Resources.NotReachable,
            _ => Resources.Unknown
        };
    }
}
