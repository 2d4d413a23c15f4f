using Dorroza.Application;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Dorroza.Communication.Server.Activation;

/// <summary>
/// An editor of the application settings.
/// </summary>
/// <param name="applicationDirectories">The application directories.</param>
class SettingsEditor(IApplicationDirectories applicationDirectories) : ISettingsEditor
{
    private readonly IApplicationDirectories _applicationDirectories = applicationDirectories;

    /// <summary>
    /// Gets or sets the settings file name.
    /// </summary>
    public string FileName { get; set; } = "appsettings.json";

    private const string _sitePropertyName = "Site";
    private const string _devicePropertyName = "Number";
    private const string _configurationSectionName = "Device";

    /// <summary>
    /// Sets the site and device IDs in the settings file.
    /// </summary>
    /// <param name="cancellationToken">A cancellation token.</param>
    public async Task SetSettingsAsync(Guid site, int device, CancellationToken cancellationToken = default)
    {
        var filePath = GetFilePath();

        // The settings file must already exist and contain a JSON object; otherwise reading or
        // parsing throws.
        var source = await File.ReadAllTextAsync(filePath, cancellationToken);

        var jsonObject = JsonNode.Parse(source)!.AsObject();

        // A missing or non-object "Device" section is replaced by a new empty object, keeping the
        // rest of the file.
        if (jsonObject[_configurationSectionName] is not JsonObject deviceSection)
        {
            deviceSection = new JsonObject();
            jsonObject[_configurationSectionName] = deviceSection;
        }
        deviceSection[_devicePropertyName] = device;
        // Written as a string; for example a Guid is stored as
        // "0f8fad5b-d9cb-469f-a165-70867728950e".
        deviceSection[_sitePropertyName] = site.ToString();

        var options = new JsonSerializerOptions { WriteIndented = true };
        string result = jsonObject.ToJsonString(options);

        // The whole file is rewritten, indented, replacing its original formatting.
        await File.WriteAllTextAsync(filePath, result, cancellationToken);
    }

    private string GetFilePath() => Path.Combine(_applicationDirectories.GetRoot(), FileName);
}
