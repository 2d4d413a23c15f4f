/*
 * Hosts the device application inside a WPF Application. Run starts the generic host, shows the
 * singleton MainWindow through a private Application subclass, and once the WPF message loop ends
 * calls OnTerminating and stops the host. Exit requests reach ExitCore, which closes that same
 * window on the UI thread. Windows logoff or shutdown is handled separately in OnSessionEnding,
 * which also does the final logging and flush.
 */
using Dorroza.Application.Desktop;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;
using System.Windows;
using Serilog;
using Dorroza.Logging;
using System.Reflection;

namespace Dorroza.Application.Windows
{
    public class WindowsDeviceApplication : DeviceApplication
    {
        /// <summary>
        /// Set by the builder after construction; Run dereferences it, so it must be assigned
        /// before Run is called.
        /// </summary>
        internal IHost Host { get; set; }

        private readonly IApplicationDispatcher _dispatcher;
        private readonly IServiceProvider _serviceProvider;

        internal WindowsDeviceApplication(IServiceProvider serviceProvider) : base(serviceProvider)
        {
            _dispatcher = serviceProvider.GetRequiredService<IApplicationDispatcher>();
            _serviceProvider = serviceProvider;
        }

        internal static void Alert(string title, string message)
        {
            MessageBox.Show(message, title);
        }

        public static WindowsDeviceApplicationBuilder CreateBuilder(string[] args, bool enableRestart = true)
        {
            // Replaces the global Serilog logger before the builder is constructed, so Serilog.Log
            // calls made during setup already go through it.
            Serilog.Log.Logger = LoggerFactory.CreateDefaultLogger(null);
            return new WindowsDeviceApplicationBuilder(args, enableRestart);
        }

        protected override void ExitCore()
        {
            Logger.LogTrace("Performing core application termination.");

            // The returned task is not awaited, so ExitCore returns before the window has actually
            // closed.
            _dispatcher.InvokeAsync(() =>
            {
                Logger.LogTrace("Closing main window on main thread.");
                // Resolves the same instance that Run passed to app.Run, because MainWindow is
                // registered as a singleton.
                _serviceProvider.GetRequiredService<MainWindow>().Close();
                Logger.LogTrace("Main window closed.");
            });
        }

        internal int Run()
        {
            Logger.LogTrace("Running Windows app.");

            Host.Start();

            var app = new MyApplication(this);
            var window = Host.Services.GetRequiredService<MainWindow>();
            // Blocks in the WPF message loop until the application shuts down, and the exit code
            // comes from that shutdown.
            var exitCode = app.Run(window);

            // Called after the message loop ends but before the host is stopped, so it runs while
            // the host is still started.
            OnTerminating();

            // Blocking wait, because Run itself is synchronous.
            Host.StopAsync().GetAwaiter().GetResult();

            return exitCode;
        }

        // Separate subclass allows access to OnSessionEnding()
        private class MyApplication : System.Windows.Application
        {
            private WindowsDeviceApplication _deviceApplication;

            public MyApplication(WindowsDeviceApplication deviceApp)
            {
                _deviceApplication = deviceApp;
            }

            protected override void OnSessionEnding(SessionEndingCancelEventArgs e)
            {
                Serilog.Log.Logger.Information("Windows session ending: {Reason}", e.ReasonSessionEnding);
                // Performs here the termination, final log line, error-reporting shutdown and log
                // flush that otherwise happen after Run returns, since the process can end
                // together with the session.
                _deviceApplication.OnTerminating();
                Serilog.Log.Information($"Application {Assembly.GetEntryAssembly().GetName().Version} terminated.");
                ErrorReporting.Terminate();
                Serilog.Log.CloseAndFlush();
                base.OnSessionEnding(e);
            }

            protected override void OnStartup(StartupEventArgs e)
            {
                // Suppressed task exceptions are dropped without being logged.
                TaskScheduler.UnobservedTaskException += (sender, args) =>
                {
                    // This is used when an exception occurs within a Task that no handler is awaiting.
                    args.SetObserved(); // suppress exception
                };
                base.OnStartup(e);
            }
        }
    }
}
