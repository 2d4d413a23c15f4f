/*
 * Renders one log event as a single-line JSON object by filling in the TextFormatter steps.
 * AddStart and AddFinish supply the braces, every field goes through AddProperty, and the base
 * class's separator calls become commas. Scalars of primitive type stay unquoted, and all other
 * values become escaped JSON strings.
 */
using Serilog.Events;
using Serilog.Formatting;
using Serilog.Parsing;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Dorroza.Logging;

internal class JsonFormatter(FormatterOptions options) : TextFormatter(options)
{
    protected override void AddCategory(StringBuilder builder, string category)
    {
        AddProperty(builder, "Category", category);
    }

    protected override void AddException(StringBuilder builder, string exception)
    {
        // This field needs its own leading comma because the message field before it is not
        // followed by a separator.
        AddSeparator(builder);
        AddProperty(builder, "Exception", exception);
    }

    protected override void AddFinish(StringBuilder builder)
    {
        builder.Append('}');
    }

    protected override void AddLevel(StringBuilder builder, LogEventLevel level)
    {
        AddProperty(builder, "Level", level.ToString());
    }

    protected override void AddMessage(StringBuilder builder, MessageTemplate messageTemplate, IReadOnlyDictionary<string, LogEventPropertyValue> properties)
    {
        // Writes the raw template text rather than the rendered message, so each template property
        // follows as its own field; e.g. "User {Id}" with Id=5 gives "Message":"User {Id}","Id":5.
        AddProperty(builder, "Message", CleanText(messageTemplate.Text));

        foreach (var i in messageTemplate.Tokens.OfType<PropertyToken>())
        {
            if (properties.TryGetValue(i.PropertyName, out var value))
            {
                builder.Append(',');
                AddProperty(builder, i.PropertyName, GetValue(value));
            }
        }
    }

    protected override void AddProperty(StringBuilder builder, string name, object? value)
    {
        builder.Append('\"');
        builder.Append(EncodeString(name));
        builder.Append("\":");

        if (value == null)
        {
            builder.Append("null");
            return;
        }

        var valueType = value.GetType();
        // char is excluded so that it is quoted; e.g. an int 5 yields "Count":5, while a decimal
        // or a string goes through the quoted branch below.
        if (valueType.IsPrimitive && valueType != typeof(char))
        {
            builder.Append(value);
            return;
        }

        builder.Append('\"');
        builder.Append(EncodeString(value.ToString() ?? string.Empty));
        builder.Append('\"');
    }

    private static string EncodeString(string text)
    {
        // Relaxed escaping still escapes quotes, backslashes and control characters, but leaves
        // non-ASCII text as it is.
        return JsonEncodedText.Encode(text, JavaScriptEncoder.UnsafeRelaxedJsonEscaping).Value;
    }

    protected override void AddSeparator(StringBuilder builder)
    {
        builder.Append(',');
    }

    protected override void AddStart(StringBuilder builder)
    {
        builder.Append('{');
    }

    protected override void AddTime(StringBuilder builder, string timestamp)
    {
        AddProperty(builder, "Time", timestamp);
    }

    protected override void AddThreadId(StringBuilder builder, int threadId)
    {
        builder.Append($"\"ThreadId\":{threadId}");
    }
}
