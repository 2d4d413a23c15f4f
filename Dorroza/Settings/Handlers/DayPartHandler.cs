using Dorroza.Settings.Persistence;
using Dorroza.Settings.Site;
using Microsoft.Extensions.Logging;


namespace Dorroza.Settings.Handlers;

// Inherits shared logic, no extra work needed.
internal class DayPartHandler(IDayPartRepository repository, ILogger<SettingsService> logger)
    : SettingHandler<DayPart>("DayPart", repository, logger)
{ }
