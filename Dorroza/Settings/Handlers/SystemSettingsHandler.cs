using Dorroza.Settings.Persistence;
using Dorroza.Settings.Site;
using Microsoft.Extensions.Logging;


namespace Dorroza.Settings.Handlers;

// Inherits shared logic, no extra work needed.
internal class SystemSettingsHandler(ISystemSettingsRepository repository, ILogger<SettingsService> logger)
    : SettingHandler<SystemSettings>("System", repository, logger)
{ }
