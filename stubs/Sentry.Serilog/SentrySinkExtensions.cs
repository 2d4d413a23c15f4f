// Stand-in for the Sentry.Serilog package (see SentrySink.cs): the WriteTo.Sentry extension.
using Sentry.Serilog;
using Serilog.Configuration;

namespace Serilog;

public static class SentrySinkExtensions
{
    /// <summary>
    /// Adds a sink that sends log events to Sentry.
    /// </summary>
    public static LoggerConfiguration Sentry(this LoggerSinkConfiguration loggerConfiguration, Action<SentrySerilogOptions> configure)
    {
        var options = new SentrySerilogOptions();
        configure(options);

        if (options.InitializeSdk)
            global::Sentry.SentrySdk.Init(options);

        return loggerConfiguration.Sink(new SentrySink(options));
    }
}
