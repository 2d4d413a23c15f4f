/*
 * Desktop entry application built on a device-application base: it mounts the App component under
 * the "app" selector during initialization and sizes and titles the Photino main window.
 */
using Dorroza.Shell;

namespace Dorroza.Shell;

internal class ShellApplication : Dorroza.Application.DeviceApplication
{
	private readonly IServiceProvider _serviceProvider;

	internal ShellApplication( IServiceProvider serviceProvider ) : base( serviceProvider )
    {
        _serviceProvider = serviceProvider;
    }

    internal static ShellApplicationBuilder CreateBuilder( string[] args )
    {
        return new ShellApplicationBuilder( args );
    }

    /// <summary>
    /// Left empty on purpose. The root component is added in OnInitialized instead.
    /// </summary>
    protected override void AddRootComponents()
    {
    }

    protected override void OnInitialized()
    {
        // Adds App before calling the base initialization.
        base.AddRootComponent<App>( "app" );

        base.OnInitialized();
    }

    protected override void SetUpMainWindow( PhotinoNET.PhotinoWindow mainWindow )
    {
        base.SetUpMainWindow( mainWindow );

        // With chromeless false, the window keeps its frame and the extra width and height below
        // are applied.
        bool chromeless = false;
        const int MonitorWidth = 1366;
        const int MonitorHeight = 768;
        int width = MonitorWidth;
        int height = MonitorHeight;
        mainWindow.Width = width;
        mainWindow.Height = height;
        mainWindow.Zoom = 100;
        if( !chromeless )
        {
            // The outer size grows by 20 and 42 pixels, from 1366×768 to 1386×810, leaving room
            // for the frame and title bar. Maximized is set afterwards, so these sizes matter
            // mainly when the window is restored.
            mainWindow.Width += 20;
            mainWindow.Height += 42;
        }
        mainWindow.ContextMenuEnabled = true;
        mainWindow.Topmost = false;
        mainWindow.Chromeless = chromeless;
        mainWindow.Maximized = true;
        // The icon path is relative to the working directory, under wwwroot.
        mainWindow.IconFile = $"wwwroot/images/Dorroza.ico";
        mainWindow.Title = $"Dorroza";
    }
}
