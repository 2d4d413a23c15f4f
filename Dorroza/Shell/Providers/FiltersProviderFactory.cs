/*
 * Chooses the concrete filters provider for an order interface type and hands it the shared state,
 * settings and station number.
 */
namespace Dorroza.Shell.Providers;

using Dorroza.Settings;
using Dorroza.Shell.Stations.Expo.Providers;
using Dorroza.Shell.Stations.Fulfillment.Providers;
using Dorroza.State;

internal class FiltersProviderFactory : IFiltersProviderFactory
{
    private IState _state;
    private ISettingsService _settingsService;

    public FiltersProviderFactory(IState state, ISettingsService settingsService)
    {
        _state = state;
        _settingsService = settingsService;
    }

    /// <summary>
    /// Matches T by exact type equality, so only IExpoOrder and IFulfillmentOrder themselves are
    /// accepted; any other type, including one implementing them, throws NotSupportedException.
    /// </summary>
    public IFiltersProvider Create<T>(int station)
    {
        if (typeof(T) == typeof(IExpoOrder))
        {
            return new ExpoFiltersProvider(_state, _settingsService, station);
        }
        else if (typeof(T) == typeof(IFulfillmentOrder))
        {
            return new FulfillmentFiltersProvider(_state, _settingsService, station);
        }
        else
        {
            throw new NotSupportedException($"Unsupported provider type: {typeof(T).FullName}");
        }
    }
}
