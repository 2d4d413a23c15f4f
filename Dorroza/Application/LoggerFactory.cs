/*
 * Builds Serilog loggers for the application. Both public entry points end in the private
 * CreateLogger: CreateDefaultLogger starts from default LoggingSettings, while the configuration
 * overload reads the "Logs" section and falls back to defaults when it yields nothing. The private
 * builder then forces console output on, adds a daily rolling file sink and lets the caller adjust
 * the configuration before the logger is built.
 */
using System;
using Dorroza.Logging;
using Microsoft.Extensions.Configuration;
using Serilog;
using Serilog.Sinks.File;

namespace Dorroza.Application;

public static class LoggerFactory
{
    private static readonly string _logPath = System.IO.Path.Combine("logs", "log.txt");

    public static Serilog.Core.Logger CreateDefaultLogger(string? basePath = null)
    {
        // basePath is used unchanged as the log file path, so no log.txt is appended here; null
        // falls back to logs/log.txt relative to the working directory.
        return CreateLogger(new LoggingSettings(), basePath);
    }

    internal static Serilog.Core.Logger CreateLogger(
        IConfiguration configuration,
        string logPath,
        Action<LoggerConfiguration>? configureSerilog = null)
    {
        // Set defaults.
        //
        var settings = new LoggingSettingsReader(configuration).Load("Logs") ?? new LoggingSettings();

        // Directory for log files.
        //
        logPath = System.IO.Path.Combine(logPath, "log.txt");

        return CreateLogger(settings, logPath, configureSerilog);
    }

    private static Serilog.Core.Logger CreateLogger(
        LoggingSettings settings,
        string? basePath = null,
        Action<LoggerConfiguration>? configureSerilog = null)
    {
        // Override logging settings with defaults.
        //
        settings.UseConsole = true;
        // Debug output is only switched on here, never off, so a configured UseDebug of true stays
        // in effect.
        if (System.Diagnostics.Debugger.IsAttached)
        {
            settings.UseDebug = true;
        }

        var path = basePath ?? _logPath;
        var loggerConfiguration = settings.ToSerilog();
        // For example, RetentionDays of 14 becomes a 14-day file time limit, and files are also
        // removed once more than 31 exist.
        var retentionPeriod = TimeSpan.FromDays(settings.RetentionDays);
        // Keep at most 31 rolled log files and honor the configured retention day count.
        loggerConfiguration = loggerConfiguration.WriteTo.File(
            settings.CreateTextFormatter(),
            path,
            Serilog.Events.LogEventLevel.Verbose,
            fileSizeLimitBytes: 1_073_741_824, // 1 GiB
            rollingInterval: RollingInterval.Day,
            buffered: false,
            retainedFileCountLimit: 31,
            retainedFileTimeLimit: retentionPeriod);

        // The callback runs after every sink above is added, so it can add further sinks or
        // enrichers.
        configureSerilog?.Invoke(loggerConfiguration);
        return loggerConfiguration.CreateLogger();
    }
}
