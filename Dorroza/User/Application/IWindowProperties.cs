/*
 * Describes a window's fullscreen flag, height and width, all settable.
 */
namespace Dorroza.User.Application;

public interface IWindowProperties
{
    bool Fullscreen { get; set; }

    int Height { get; set; }

    int Width { get; set; }
}
