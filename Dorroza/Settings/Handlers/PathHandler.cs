using Dorroza.Settings.Persistence;
using Dorroza.Settings.Site;
using Path = Dorroza.Settings.Site.Path;
using Microsoft.Extensions.Logging;


namespace Dorroza.Settings.Handlers;

// Inherits shared logic, no extra work needed.
internal class PathHandler(IPathRepository repository, ILogger<SettingsService> logger)
    : SettingHandler<Path>("Path", repository, logger)
{ }
