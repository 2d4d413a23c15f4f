/*
 * Holds the switch that lets restart requests proceed; it is enabled by default.
 */
namespace Dorroza.Application.Desktop.Restart;

internal class DesktopRestarterConfig
{
    public bool EnableRestart { get; set; } = true;
}
