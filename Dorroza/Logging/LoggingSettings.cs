/*
 * Holds logging options and turns them into a Serilog configuration. A Sentry sink is always
 * added, and console and debug sinks are added on request, each with a formatter built from the
 * option flags. Minimum levels come from the LogLevels map.
 */
using Serilog;
using Serilog.Events;
using System;
using System.Collections.Generic;

namespace Dorroza.Logging;

public class LoggingSettings
{
    public int RetentionDays { get; set; } = 14;
    public TextFormat Format { get; set; }
    public bool IncludeAllProperties { get; set; }
    public bool IncludeCategory { get; set; }
    public Dictionary<string, string>? LogLevels { get; set; }
    public bool NoNewLines { get; set; }
    public bool UseConsole { get; set; }
    public bool UseDebug { get; set; }
    public bool IncludeThreadId { get; set; }

    public Serilog.Formatting.ITextFormatter CreateTextFormatter()
    {
        // Each call builds a new formatter, so the console and debug sinks get separate instances.
        var options = BuildFormatterOptions();
        return Format switch
        {
            TextFormat.Json => new JsonFormatter(options),
            _ => new PlainFormatter(options),
        };
    }

    public LoggerConfiguration ToSerilog()
    {
        var result = new LoggerConfiguration().WriteTo.Sentry(i =>
        {
            // The SDK is not initialized here; ErrorReporting.Initialize is expected to have done
            // that, and its BeforeSend filter then decides which Sentry events are kept.
            i.InitializeSdk = false;
        });

        if (UseConsole)
        {
            result.WriteTo.Console(CreateTextFormatter());
        }

        if (UseDebug)
        {
            result.WriteTo.Debug(CreateTextFormatter());
        }

        if (LogLevels is not null)
        {
            foreach (var i in LogLevels)
            {
                var level = GetLevel(i.Value);
                // "Default" sets the global minimum; any other key overrides the level for that
                // source context prefix, e.g. "Microsoft" with "Warning".
                if (i.Key == "Default")
                {
                    result.MinimumLevel.Is(level);
                }
                else
                {
                    result.MinimumLevel.Override(i.Key, level);
                }
            }
        }

        return result;
    }

    private FormatterOptions BuildFormatterOptions()
    {
        // Each true setting ORs in its flag; e.g. IncludeCategory together with NoNewLines gives 2
        // | 1 = 3.
        FormatterOptions result = FormatterOptions.None;
        if (IncludeCategory)
        {
            result |= FormatterOptions.IncludeCategory;
        }

        if (IncludeAllProperties)
        {
            result |= FormatterOptions.IncludeAllProperties;
        }

        if (NoNewLines)
        {
            result |= FormatterOptions.NoNewLines;
        }

        if (IncludeThreadId)
        {
            result |= FormatterOptions.IncludeThreadId;
        }

        return result;
    }

    private static LogEventLevel GetLevel(string value)
    {
        // Accepts both Microsoft and Serilog level names, matched case-sensitively, so "Critical"
        // maps to Fatal and "Trace" maps to Verbose; any other value throws.
        return value switch
        {
            "Critical" => LogEventLevel.Fatal,
            "Debug" => LogEventLevel.Debug,
            "Error" => LogEventLevel.Error,
            "Fatal" => LogEventLevel.Fatal,
            "Information" => LogEventLevel.Information,
            "Trace" => LogEventLevel.Verbose,
            "Verbose" => LogEventLevel.Verbose,
            "Warning" => LogEventLevel.Warning,
            _ => throw new ArgumentException($"Unknown log level {value}."),
        };
    }
}
