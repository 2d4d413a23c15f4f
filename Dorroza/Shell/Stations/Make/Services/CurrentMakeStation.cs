using Dorroza.State;
using Dorroza.Settings;
using Dorroza.Application;
using Dorroza.Shell.Services;

namespace Dorroza.Shell.Stations.Make.Services;

/// <summary>
/// Represents the current Make station and provides access to its configuration and queue.
/// </summary>
/// <remarks>CurrentMakeStation is typically used to interact with the make process, including retrieving
/// station-specific settings and accessing the queue of items to be processed. This class extends CurrentStation to
/// provide functionality specific to the Make station.</remarks>
internal class CurrentMakeStation : CurrentStation, ICurrentMakeStation
{
    /// <summary>
    /// Kept separately because the base class is given the same state but this class needs it for
    /// the queue lookup.
    /// </summary>
    private readonly IState _state;

    /// <summary>
    /// Gets the make queue of this station.
    /// </summary>
    public IMakeQueue Queue
    {
        // Looked up on every access by station number, so a change of station settings yields the
        // matching queue; the true argument is passed to the state lookup as is.
        get { return _state.GetMakeQueue(Settings.Number, true); }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CurrentMakeStation"/> class.
    /// </summary>
    /// <param name="deviceHost">The device host used for device operations.</param>
    /// <param name="state">The application state.</param>
    /// <param name="settingsService">The settings service for retrieving settings.</param>
    public CurrentMakeStation(
        IDeviceHost deviceHost,
        IState state,
        ISettingsService settingsService)
        : base(deviceHost, state, settingsService)
    {
        _state = state;
    }

}
