/*
 * Turns a channel number into the number of a configured destination. When there is no number, or
 * no destination with that number, it carries the channel name instead.
 */
using Dorroza.Settings;

namespace Dorroza.Ordering.Resolver;

internal class DestinationResolver : IDestinationResolver
{
    private readonly ISettingsService _settingsService;

    public DestinationResolver(ISettingsService settingsService)
    {
        _settingsService = settingsService;
    }

    public ResolvedEntity Resolve(string channelName, int? number)
    {
        if (number == null)
        {
            return new ResolvedEntity(null, channelName);
        }

        // The destination is looked up by the channel number itself, so a match needs a
        // destination configured with that same number.
        var d = _settingsService.GetDestination(number.Value);
        if (d != null)
        {
            return new ResolvedEntity(d.Number, null);
        }

        return new ResolvedEntity(null, channelName);
    }
}
