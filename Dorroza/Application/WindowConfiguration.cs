/*
 * Window settings, defaulting to a 1366 by 768 fullscreen window without developer tools.
 */
namespace Dorroza.Application
{
    public class WindowConfiguration
    {
        public bool DevTools { get; set; }
        public bool Fullscreen { get; set; } = true;
        public short Height { get; set; } = 768;
        public short Width { get; set; } = 1366;
    }
}
