/*
 * Sizes and styles the main window from the bound window configuration: fullscreen gives a
 * borderless, topmost, maximized window, while otherwise a bordered normal window is enlarged by
 * the taskbar and scrollbar allowances.
 */
using Dorroza.Application.Desktop;
using Microsoft.Extensions.Options;
using System;
using System.Windows;

namespace Dorroza.Application.Windows
{
    public partial class MainWindow
    {
        // Windows taskbar height apparently can't be determined without p/invoke
        const int TaskbarHeight = 42;
        // Vertical scrollbars take up this much width inside the app window
        const int ScrollbarWidth = 20;

        public MainWindow(IOptions<WindowConfiguration> windowConfigurationOptions, IServiceProvider serviceProvider)
        {
            // Registered before InitializeComponent, so resource lookups made while the XAML loads
            // can already find the service provider under the "services" key.
            Resources.Add("services", serviceProvider);
            InitializeComponent();
            var windowConfiguration = windowConfigurationOptions.Value;
            Height = windowConfiguration.Height;
            Width = windowConfiguration.Width;
            if (windowConfiguration.Fullscreen)
            {
                Topmost = true;
                WindowState = WindowState.Maximized;
                WindowStyle = WindowStyle.None;
            }
            else
            {
                Topmost = false;
                WindowState = WindowState.Normal;
                WindowStyle = WindowStyle.SingleBorderWindow;
                // Example: a configured 800 by 600 window opens 820 wide and 642 tall.
                Height += TaskbarHeight;
                Width += ScrollbarWidth;
            }
        }
    }
}
