/*
 * Runs a built application from start to exit and returns 0 after a normal run or -1 when building
 * or running throws. The termination log line, error-reporting shutdown and log flush happen in
 * finally, whichever path is taken.
 */
using System;
using System.Reflection;
using Serilog;
using Dorroza.Logging;

namespace Dorroza.Application.Windows
{
    public static class WindowsDeviceApplicationRunner
    {
        public static int Execute(WindowsDeviceApplicationBuilder builder)
        {
            Serilog.Log.Information($"Application {Assembly.GetEntryAssembly().GetName().Version} starting.");

            try
            {
                var application = builder.Build();
                // Registered only after Build succeeds, so failures during Build reach only the
                // catch below; later unhandled exceptions are logged as fatal and shown in a
                // message box.
                AppDomain.CurrentDomain.UnhandledException += (sender, error) =>
                {
                    if (error?.ExceptionObject != null)
                    {
                        Serilog.Log.Fatal(error.ExceptionObject.ToString());
                        WindowsDeviceApplication.Alert("Fatal exception", error.ExceptionObject.ToString());
                    }
                };
                // The exit code from Run is discarded, so a normal return always yields 0.
                application.Run();
                return 0;
            }
            catch (Exception exception)
            {
                Serilog.Log.Fatal(exception, "Application terminated unexpectedly");
                ErrorReporting.Report(exception);
                return -1;
            }
            finally
            {
                Serilog.Log.Information($"Application {Assembly.GetEntryAssembly().GetName().Version} terminated.");
                ErrorReporting.Terminate();
                Serilog.Log.CloseAndFlush();
            }
        }
    }
}
