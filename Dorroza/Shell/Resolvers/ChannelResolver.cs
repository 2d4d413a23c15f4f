using Dorroza.Settings;

namespace Dorroza.Shell.Resolvers;

internal class ChannelResolver(ISettingsService settingsService) : IChannelResolver
{
    /// <summary>
    /// The configured channel's name; without one, the name the order arrived with.
    /// </summary>
    public string GetName(int? number, string? name)
    {
        if (number.HasValue && settingsService.GetOrderingChannel(number.Value) is { } channel)
            return channel.Name;

        return name ?? string.Empty;
    }
}
