using Dorroza.Settings;
using Dorroza.Settings.Site;

namespace Dorroza.Shell.Resolvers;

/// <summary>
/// Without a destination, a button config, or a label in it, the buttons keep their default labels
/// and are visible.
/// </summary>
internal class ButtonInfoProvider(ISettingsService settingsService) : IButtonInfoProvider
{
    public string ExpoDoneLabel(int? destination) =>
        Label(Get(destination)?.ExpoDoneLabel, Resources.Finish);

    public bool ExpoPrintVisible(int? destination) =>
        Get(destination)?.ExpoPrintVisible ?? true;

    public string ExpoReadyLabel(int? destination) =>
        Label(Get(destination)?.ExpoReadyLabel, Resources.Ready);

    public bool ExpoReadyVisible(int? destination) =>
        Get(destination)?.ExpoReadyVisible ?? true;

    public string ExpoReleaseLabel(int? destination) =>
        Label(Get(destination)?.ExpoReleaseLabel, Resources.Release);

    public string FulfillmentDoneLabel(int? destination) =>
        Label(Get(destination)?.FulfillmentDoneLabel, Resources.Finish);

    public string FulfillmentReadyLabel(int? destination) =>
        Label(Get(destination)?.FulfillmentReadyLabel, Resources.Ready);

    public bool FulfillmentReadyVisible(int? destination) =>
        Get(destination)?.FulfillmentReadyVisible ?? true;

    public string MakeDoneLabel(int? destination) =>
        Label(Get(destination)?.MakeDoneLabel, Resources.Finish);

    private ButtonConfig? Get(int? destination)
    {
        if (!destination.HasValue)
            return null;

        int? buttonConfig = settingsService.GetDestination(destination.Value)?.ButtonConfig;
        return buttonConfig.HasValue ? settingsService.GetButtonConfig(buttonConfig.Value) : null;
    }

    private static string Label(string? label, string fallback) =>
        string.IsNullOrEmpty(label) ? fallback : label;
}
