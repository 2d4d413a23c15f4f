/*
 * Printer types numbered 1 and 2; default 0 matches no member.
 */
namespace Dorroza.Settings.Site;

public enum PrinterType
{
    Epson = 1,
    Virtual = 2
}
