// Stand-in for the Sentry.Serilog package, which the package source here does not serve. It gives
// the one call that 024's LoggingSettings makes, WriteTo.Sentry(options), with a sink that sends
// Serilog events to the Sentry SDK: errors and above as events, lower levels as breadcrumbs.
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog;

/// <summary>
/// Options of the Sentry sink.
/// </summary>
public class SentrySerilogOptions : SentryOptions
{
    /// <summary>
    /// Whether the sink initializes the SDK itself with these options.
    /// </summary>
    public bool InitializeSdk { get; set; } = true;

    /// <summary>
    /// The lowest level sent as an event.
    /// </summary>
    public LogEventLevel MinimumEventLevel { get; set; } = LogEventLevel.Error;

    /// <summary>
    /// The lowest level kept as a breadcrumb.
    /// </summary>
    public LogEventLevel MinimumBreadcrumbLevel { get; set; } = LogEventLevel.Information;
}

internal sealed class SentrySink(SentrySerilogOptions options) : ILogEventSink
{
    public void Emit(LogEvent logEvent)
    {
        if (!SentrySdk.IsEnabled)
            return;

        var message = logEvent.RenderMessage();
        var logger = logEvent.Properties.TryGetValue(Constants.SourceContextPropertyName, out var context)
            ? (context as ScalarValue)?.Value?.ToString()
            : null;

        if (logEvent.Level >= options.MinimumEventLevel)
        {
            SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception)
            {
                Level = logEvent.Level == LogEventLevel.Fatal ? SentryLevel.Fatal : SentryLevel.Error,
                Logger = logger,
                Message = new SentryMessage { Message = logEvent.MessageTemplate.Text, Formatted = message }
            });
        }
        else if (logEvent.Level >= options.MinimumBreadcrumbLevel)
        {
            var level = logEvent.Level switch
            {
                LogEventLevel.Warning => BreadcrumbLevel.Warning,
                LogEventLevel.Information => BreadcrumbLevel.Info,
                _ => BreadcrumbLevel.Debug
            };
            SentrySdk.AddBreadcrumb(message, logger, level: level);
        }
    }
}
