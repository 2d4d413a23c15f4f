using Dorroza.Settings.Persistence;
using Dorroza.Settings.Site;
using Microsoft.Extensions.Logging;


namespace Dorroza.Settings.Handlers;

// Inherits shared logic, no extra work needed.
internal class StationHandler(IStationRepository repository, ILogger<SettingsService> logger)
    : SettingHandler<Station>("Station", repository, logger)
{ }
