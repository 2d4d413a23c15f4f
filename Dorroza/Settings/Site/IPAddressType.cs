/*
 * Endpoint kinds Printer (1) and Device (2); zero matches neither.
 */
namespace Dorroza.Settings.Site;

public enum IPAddressType
{
    Printer = 1,
    Device = 2
}
