using Dorroza.Settings;

namespace Dorroza.Shell.Resolvers;

internal class DestinationResolver(ISettingsService settingsService) : IDestinationResolver
{
    /// <summary>
    /// The configured destination's name; without one, the name the order arrived with.
    /// </summary>
    public string GetName(int? number, string? name)
    {
        if (number.HasValue && settingsService.GetDestination(number.Value) is { } destination)
            return destination.Name;

        return name ?? string.Empty;
    }

    public bool IsOrderTimerVisible(int? number) =>
        number.HasValue && (settingsService.GetDestination(number.Value)?.OrderTimerVisible ?? false);
}
