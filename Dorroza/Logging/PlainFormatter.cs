/*
 * Renders a log event as one text line, e.g. "<timestamp> [INF] MyApp.Service T007 Saved 3 items",
 * filling in the TextFormatter steps with spaces as separators. Extra properties appear as
 * name=value. Exceptions go on the following lines, unless NoNewLines keeps them on one line by
 * using '\r'.
 */
using Serilog.Events;
using Serilog.Formatting;
using Serilog.Parsing;
using System;
using System.Collections.Generic;
using System.Text;

namespace Dorroza.Logging;

internal class PlainFormatter(FormatterOptions options) : TextFormatter(options)
{
    protected override void AddCategory(StringBuilder builder, string category)
    {
        builder.Append(category);
    }

    protected override void AddException(StringBuilder builder, string exception)
    {
        AddLine(builder);
        builder.Append(exception);
        AddLine(builder);
    }

    protected override void AddLevel(StringBuilder builder, LogEventLevel level)
    {
        builder.Append('[');
        builder.Append(GetLevel(level));
        builder.Append(']');
    }

    protected override void AddMessage(StringBuilder builder, MessageTemplate messageTemplate, IReadOnlyDictionary<string, LogEventPropertyValue> properties)
    {
        // Writes tokens in template order and appends each property through its Serilog rendering,
        // so format specifiers in the template are not applied.
        foreach (var i in messageTemplate.Tokens)
        {
            if (i is TextToken text)
            {
                builder.Append(CleanText(text.Text));
            }
            else
            {
                var property = (PropertyToken)i;
                if (!properties.TryGetValue(property.PropertyName, out var value))
                {
                    // A placeholder with no value ends the message, so any text after it is
                    // dropped.
                    break;
                }

                builder.Append(value);
            }
        }
    }

    protected override void AddProperty(StringBuilder builder, string name, object? value)
    {
        builder.Append(name);
        builder.Append('=');

        if (value == null)
        {
            builder.Append("null");
            return;
        }

        builder.Append(value.ToString());
    }

    protected override void AddSeparator(StringBuilder builder)
    {
        builder.Append(' ');
    }

    protected override void AddTime(StringBuilder builder, string timestamp)
    {
        builder.Append(timestamp);
    }

    protected override void AddThreadId(StringBuilder builder, int threadId)
    {
        // Pads to three digits: thread 7 gives "T007", and thread 1234 gives "T1234".
        builder.Append($"T{threadId:D3}");
    }

    private void AddLine(StringBuilder builder)
    {
        // '\r' matches what CleanText puts in place of line breaks, so the event text contains no
        // '\n'.
        if (Options.HasFlag(FormatterOptions.NoNewLines))
        {
            builder.Append('\r');
        }
        else
        {
            builder.AppendLine();
        }
    }

    private static string GetLevel(LogEventLevel level)
    {
        // An unlisted level throws, which aborts formatting of that event.
        return level switch
        {
            LogEventLevel.Debug => "DBG",
            LogEventLevel.Error => "ERR",
            LogEventLevel.Fatal => "FTL",
            LogEventLevel.Information => "INF",
            LogEventLevel.Verbose => "VRB",
            LogEventLevel.Warning => "WRN",
            _ => throw new ArgumentException($"Unknown level '{level}'")
        };
    }
}
