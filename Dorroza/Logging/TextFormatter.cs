/*
 * Base class for the plain and JSON formatters. Format builds one event into a StringBuilder by
 * calling the derived Add steps in a fixed order: start, time, level, optional category and thread
 * ID, extra properties, message, exception, finish. It then writes the result with a single
 * WriteLine. Properties already named in the message template are skipped. Only Scope is shown
 * unless IncludeAllProperties is set, and in that case Scope is written as it is rather than
 * expanded.
 */
using Serilog.Events;
using Serilog.Formatting;
using Serilog.Parsing;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Dorroza.Logging;

internal abstract class TextFormatter(FormatterOptions options) : ITextFormatter
{
    private readonly FormatterOptions _options = options;

    protected FormatterOptions Options => _options;

    public void Format(LogEvent logEvent, TextWriter output)
    {
        var builder = new StringBuilder();
        AddStart(builder);
        AddTime(builder, logEvent.Timestamp.ToString(FormatterHelper.TimestampFormat));
        AddSeparator(builder);

        AddLevel(builder, logEvent.Level);
        AddSeparator(builder);

        // Category and thread ID each add their own trailing separator, so when they are disabled
        // they leave no gap.
        if (_options.HasFlag(FormatterOptions.IncludeCategory))
        {
            AddCategory(builder, logEvent.Properties);
        }

        if (_options.HasFlag(FormatterOptions.IncludeThreadId))
        {
            AddThreadId(builder, System.Environment.CurrentManagedThreadId);
            AddSeparator(builder);
        }

        if (logEvent.Properties.Count > 0)
        {
            // A separator follows only when at least one property was written, so no empty gap
            // comes before the message.
            var count = AddProperties(builder, logEvent.MessageTemplate, logEvent.Properties);
            if (count > 0)
            {
                AddSeparator(builder);
            }
        }

        AddMessage(builder, logEvent.MessageTemplate, logEvent.Properties);

        if (logEvent.Exception is not null)
        {
            // The exception text, including the stack trace from ToString, is cleaned like the
            // message, so NoNewLines also flattens it.
            AddException(builder, CleanText(logEvent.Exception.ToString()));
        }

        AddFinish(builder);

        output.WriteLine(builder);
    }

    protected virtual void AddFinish(StringBuilder builder)
    {
    }

    protected virtual void AddStart(StringBuilder builder)
    {
    }

    protected string CleanText(string text)
    {
        if (_options.HasFlag(FormatterOptions.NoNewLines))
        {
            text = FormatterHelper.RemoveNewLines(text);
        }

        return text;
    }

    protected static object? GetValue(LogEventPropertyValue propertyValue)
    {
        // A scalar yields its underlying value, so JSON can keep numbers unquoted; sequences,
        // structures and dictionaries fall back to their Serilog text rendering.
        if (propertyValue is null)
        {
            return null;
        }

        if (propertyValue is ScalarValue scalarValue)
        {
            return scalarValue.Value;
        }

        return propertyValue.ToString();
    }

    protected abstract void AddCategory(
        StringBuilder builder,
        string category);

    protected abstract void AddException(
        StringBuilder builder,
        string exception);

    protected abstract void AddLevel(
        StringBuilder builder,
        LogEventLevel level);

    protected abstract void AddMessage(
        StringBuilder builder,
        MessageTemplate messageTemplate,
        IReadOnlyDictionary<string, LogEventPropertyValue> properties);

    protected abstract void AddProperty(
        StringBuilder builder,
        string name,
        object? value);

    protected abstract void AddSeparator(StringBuilder builder);

    protected abstract void AddTime(
        StringBuilder builder,
        string timestamp);

    protected abstract void AddThreadId(StringBuilder builder, int threadId);

    private void AddCategory(StringBuilder builder, IReadOnlyDictionary<string, LogEventPropertyValue> properties)
    {
        // The category is the SourceContext property. When it is absent, neither the category nor
        // its separator is written. A value that is not a string scalar fails the cast.
        if (properties.TryGetValue("SourceContext", out var property))
        {
            AddCategory(builder, (string)GetValue(property)!);
            AddSeparator(builder);
        }
    }

    private int AddProperties(
        StringBuilder builder,
        MessageTemplate messageTemplate,
        IReadOnlyDictionary<string, LogEventPropertyValue> properties)
    {
        // Collects the names used as placeholders in the template so they are not repeated as
        // extra properties; in JSON, AddMessage writes them instead.
        var includesInMessage = messageTemplate.Tokens
            .OfType<PropertyToken>()
            .Select(i => i.PropertyName)
            .ToHashSet();

        return AddProperties(builder, properties, includesInMessage);
    }

    private int AddProperties(
        StringBuilder builder,
        IReadOnlyDictionary<string, LogEventPropertyValue> properties,
        HashSet<string> excludes)
    {
        var result = 0;
        var first = true;
        var includeAll = Options.HasFlag(FormatterOptions.IncludeAllProperties);

        foreach (var i in properties)
        {
            if (!excludes.Contains(i.Key))
            {
                // Without IncludeAllProperties only Scope survives; e.g. properties {Id, Scope,
                // Env} with the template "{Id}" write just the expanded Scope.
                if (includeAll || i.Key == "Scope")
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        // Entries are joined with a literal comma rather than AddSeparator, in
                        // both formats.
                        builder.Append(',');
                    }

                    if (i.Key == "Scope" &&
                        includeAll == false)
                    {
                        AddScope(builder, i.Value);
                    }
                    else
                    {
                        AddProperty(builder, i.Key, GetValue(i.Value));
                    }

                    result++;
                }
            }
        }

        return result;
    }

    private void AddScope(StringBuilder builder, LogEventPropertyValue value)
    {
        // If the scope parses into pairs, each pair becomes its own property; otherwise the whole
        // value is written under the name Scope.
        if (ParseScope(value, out var properties))
        {
            var first = true;
            foreach (var i in properties!)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    builder.Append(',');
                }

                AddProperty(builder, i.Key, i.Value);
            }
        }
        else
        {
            AddProperty(builder, "Scope", GetValue(value));
        }
    }

    private static bool ParseScope(
        LogEventPropertyValue scopeProperty,
        out List<KeyValuePair<string, object>>? properties)
    {
        if (scopeProperty is SequenceValue group)
        {
            properties = [];
            foreach (var j in group.Elements)
            {
                // Each element is expected to be a string scalar such as "{ UserId = 5, Active =
                // true }". Trimming the braces and spaces and splitting on commas gives "UserId =
                // 5" and " Active = true", which become UserId→5 and Active→true.
                var lines = ((string)((ScalarValue)j).Value!)
                    .Trim('{', '}', ' ')
                    .Split(',');

                foreach (var z in lines)
                {
                    var content = z.Split('=');
                    if (content.Length != 2)
                    {
                        // Any piece without exactly one '=' rejects the whole scope, for instance
                        // a value that holds a comma or an '='. AddScope then discards the partial
                        // list.
                        return false;
                    }

                    var key = content[0].Trim();
                    var value = ParseScopeValue(content[1].Trim());
                    properties.Add(new KeyValuePair<string, object>(key, value!));
                }
            }

            return true;
        }

        properties = null;
        return false;
    }

    private static object? ParseScopeValue(string value)
    {
        if (value == null)
        {
            return null;
        }

        if (value == "true")
        {
            return true;
        }

        if (value == "false")
        {
            return false;
        }

        // After the exact booleans "true" and "false" are checked, whole numbers become ints and
        // everything else stays a string; e.g. "5" becomes 5, but "5.0" stays "5.0".
        if (int.TryParse(value, out var j))
        {
            return j;
        }

        return value;
    }
}
