/*
 * Logs an error or critical message and marks it for Sentry. The shared Report helper sets
 * ErrorReporting.ShouldReport around the log call, so the Sentry sink's event passes the
 * BeforeSend filter even without an unhandled exception.
 */
using Microsoft.Extensions.Logging;
using System;

namespace Dorroza.Logging;

public static class LoggerExtensions
{
    public static void LogAndReportError(this ILogger logger, Exception? exception, string message, params object[] args)
    {
        Report(logger, LogLevel.Error, exception, message, args);
    }

    public static void LogAndReportError(this ILogger logger, string message, params object[] args)
    {
        Report(logger, LogLevel.Error, null, message, args);
    }

    public static void LogAndReportCritical(this ILogger logger, Exception? exception, string message, params object[] args)
    {
        Report(logger, LogLevel.Critical, exception, message, args);
    }

    public static void LogAndReportCritical(this ILogger logger, string message, params object[] args)
    {
        Report(logger, LogLevel.Critical, null, message, args);
    }

    private static void Report(
        ILogger logger,
        LogLevel level,
        Exception? exception,
        string message,
        object[] args)
    {
        ErrorReporting.ShouldReport = true;
        try
        {
            logger.Log(level, exception, message, args);
        }
        finally
        {
            // Reset in finally so that a throwing logger cannot leave the thread flagged and let
            // later events through.
            ErrorReporting.ShouldReport = false;
        }
    }
}
