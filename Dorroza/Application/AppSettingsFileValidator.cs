using System;
using System.IO;
using System.Text.Json;
using Serilog;

namespace Dorroza.Application;

/// <summary>
/// Validates the application settings file and recreates it with defaults if it cannot be loaded.
/// </summary>
public static class AppSettingsFileValidator
{
    /// <summary>
    /// Indented output keeps the rewritten file readable for hand edits, and Never writes every
    /// property, including false and 0 defaults.
    /// </summary>
    private static JsonSerializerOptions _jsonSerializerOptions = new()
    {
        WriteIndented = true,
        DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.Never,
    };

    /// <summary>
    /// Performs validation of the default application settings file.
    /// </summary>
    public static void Validate() => Validate("appsettings.json");

    /// <summary>
    /// Attempts to deserialize the target file and, on failure, overwrites it with default settings.
    /// </summary>
    /// <param name="filename">Relative or absolute path to the settings file.</param>
    private static void Validate(string filename)
    {
        // Resolved only for the log messages; a relative name resolves against the current working
        // directory.
        var fullPath = Path.GetFullPath(filename);

        try
        {
            // The result is discarded because only parse success matters. A missing file, a read
            // error, an empty file or malformed JSON all lead to replacement.
            _ = JsonSerializer.Deserialize<dynamic>(File.ReadAllText(filename!));
        }
        catch (Exception)
        {
            // If we fail to read/deserialize the file, we'll replace it with default settings.
            //
            Log.Warning(
                "Replacing application settings file {ConfigPath} with a fresh default file because the existing file could not be loaded.",
                fullPath);
            // Nested so that a failed write is logged rather than thrown out of startup.
            try
            {
                // We'll use the object model of IDeviceHostConfig / IDeviceHostConfigProperties but
                // write anonymous values so we're loosely coupled.
                //
                var defaults = new
                {
                    Site = new
                    {
                        Number = 0,
                        Host = "https://device-services.example",
                        LocationId = Guid.Empty.ToString(),
                    },
                    Testing = new
                    {
                        TestMode = false,
                        LogTestModeMessages = false,
                    },
                    Logging = new
                    {
                        UseDebug = false,
                        UseEvents = new { Enabled = false },
                        MinimumLogLevels = new { Default = "Debug", Microsoft = "Warning", System = "Warning" },
                        RetentionDays = 14,
                    },
                    Kiosk = new
                    {
                        UseTouchScreen = true,
                        Width = 1080,
                        Height = 1080,
                    },
                };

                var json = JsonSerializer.Serialize(defaults, _jsonSerializerOptions);
                // Replaces the whole file, so no earlier values survive.
                File.WriteAllText(filename, json);
                Log.Warning(
                    "Wrote default application settings to {ConfigPath}. Previous values were discarded; reconfigure the device as needed.",
                    fullPath);
            }
            catch (Exception writeEx)
            {
                Log.Error(writeEx, "Failed to write default application settings to {ConfigPath}.", fullPath);
            }
        }
    }
}
