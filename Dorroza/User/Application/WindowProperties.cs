/*
 * Stores these window settings as plain auto-properties that accept any value.
 */
namespace Dorroza.User.Application;

internal class WindowProperties : IWindowProperties
{
    public bool Fullscreen { get; set; }

    public int Height { get; set; }

    public int Width { get; set; }
}
