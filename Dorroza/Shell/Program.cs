/*
 * Entry point: sets up Serilog, builds the shell application from the command-line arguments and
 * runs it. Any exception that escapes becomes a fatal log entry and exit code -1. Logging is
 * configured first so start-up failures are recorded, and the logger is flushed on every exit
 * path.
 */
using System;
using System.IO;
using Dorroza.Application;
using Serilog;
using Serilog.Events;

namespace Dorroza.Shell
{
    public class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            // The path is relative to the working directory, and daily rolling adds the date to
            // the file name before the extension.
            string logPath = Path.Combine("logs", "log.txt");
            string consoleTemplate = "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}";
            string fileTemplate = "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}";

            // Every sink accepts Verbose and above. The file sink caps each file at 1073741824
            // bytes (1 GiB) and, with no size-based rolling, stops writing until the next day once
            // that cap is reached. Files beyond 31, or older than 14 days, are deleted.
            Log.Logger = new LoggerConfiguration()
                .Enrich.FromLogContext()
                .WriteTo.Console(restrictedToMinimumLevel: LogEventLevel.Verbose, outputTemplate: consoleTemplate)
                .WriteTo.Debug(restrictedToMinimumLevel: LogEventLevel.Verbose, outputTemplate: consoleTemplate)
                .WriteTo.File(logPath,
                    restrictedToMinimumLevel: LogEventLevel.Verbose,
                    outputTemplate: fileTemplate,
                    fileSizeLimitBytes: 1073741824L,
                    rollingInterval: RollingInterval.Day,
                    retainedFileCountLimit: 31,
                    retainedFileTimeLimit: TimeSpan.FromDays(14))
                .CreateLogger();

            Log.Information("Application starting");
            try
            {
                ShellApplicationBuilder builder = ShellApplication.CreateBuilder(args);
                IDeviceApplication application = builder.Build();
                application.Run();
                // This is reached only after Run returns.
                return 0;
            }
            catch (Exception ex)
            {
                Log.Fatal(ex, "Application terminated unexpectedly");
                return -1;
            }
            finally
            {
                Log.Information("Application terminated");
                Log.CloseAndFlush();
            }
        }
    }
}
