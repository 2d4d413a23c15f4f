/*
 * Builds LoggingSettings from a configuration section by walking its children and copying each
 * recognised key onto the matching property. Keys are compared case-sensitively and unknown keys
 * are skipped. Keys that are absent leave the property defaults in place, such as 14 retention
 * days.
 */
using Microsoft.Extensions.Configuration;
using System.Collections.Generic;

namespace Dorroza.Logging;

public class LoggingSettingsReader(IConfiguration configuration)
{
    private readonly IConfiguration _configuration = configuration;

    public LoggingSettings? Load(string sectionName)
    {
        var section = _configuration.GetSection(sectionName);
        if (section == null)
        {
            return null;
        }

        var result = new LoggingSettings();
        foreach (var i in section.GetChildren())
        {
            if (i.Key == "Format")
            {
                // Binds the enum by name, e.g. "Json".
                result.Format = i.Get<TextFormat>();
            }
            else if (i.Key == "IncludeAllProperties")
            {
                result.IncludeAllProperties = i.Get<bool>();
            }
            else if (i.Key == "IncludeCategory")
            {
                result.IncludeCategory = i.Get<bool>();
            }
            else if (i.Key == "LogLevel")
            {
                // LogLevel is a nested section whose children become the LogLevels map, e.g.
                // Default=Information.
                result.LogLevels = LoadLogLevels(i.GetChildren());
            }
            else if (i.Key == "UseConsole")
            {
                result.UseConsole = i.Get<bool>();
            }
            else if (i.Key == "UseDebug")
            {
                result.UseDebug = i.Get<bool>();
            }
            else if (i.Key == "RetentionDays")
            {
                result.RetentionDays = i.Get<int>();
            }
            else if (i.Key == "IncludeThreadId")
            {
                result.IncludeThreadId = i.Get<bool>();
            }
        }

        return result;
    }

    private static Dictionary<string, string> LoadLogLevels(IEnumerable<IConfigurationSection> pairs)
    {
        var result = new Dictionary<string, string>();
        foreach (var i in pairs)
        {
            // A child without a plain value stores null, which LoggingSettings.GetLevel later
            // rejects with an ArgumentException.
            result.Add(i.Key, i.Value!);
        }

        return result;
    }
}
