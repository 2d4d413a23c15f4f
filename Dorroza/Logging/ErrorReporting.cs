/*
 * Sends exceptions to Sentry through a filter: an event passes when a per-thread flag is set (by
 * Report here or by the LoggerExtensions methods) or when it carries an unhandled exception.
 * Events whose release contains "Tests." are always dropped. Initialize must run first so the
 * filter is registered.
 */
using Sentry;
using System;
using System.Linq;

namespace Dorroza.Logging;

public static class ErrorReporting
{
    /// <summary>
    /// Kept per thread, so setting it affects only filtering that runs on the thread that set it.
    /// </summary>
    [ThreadStatic]
    private static bool _shouldReport;

    internal static bool ShouldReport
    {
        get => _shouldReport;
        set => _shouldReport = value;
    }

    public static SentryEvent? EvaluateEvent(SentryEvent @event)
    {
        if (@event.Release?.Contains("Tests.") == true)
        {
            return null;
        }

        if (!_shouldReport)
        {
            if (@event.SentryExceptions?.Any(i => i.Mechanism?.Handled == false) != true)
            {
                return null;
            }
        }

        return @event;
    }

    public static void Initialize(Action<SentryOptions> configureAction)
    {
        SentrySdk.Init((options) =>
        {
            options.SetBeforeSend(EvaluateEvent);
            configureAction(options);
        });
    }

    public static void Report(Exception exception)
    {
        _shouldReport = true;
        try
        {
            SentrySdk.CaptureException(exception);
        }
        finally
        {
            _shouldReport = false;
        }
    }

    public static void Terminate()
    {
        SentrySdk.Close();
    }
}
