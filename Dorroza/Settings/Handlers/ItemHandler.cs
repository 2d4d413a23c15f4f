using Dorroza.Settings.Persistence;
using Dorroza.Settings.Site;
using Microsoft.Extensions.Logging;


namespace Dorroza.Settings.Handlers;

// Inherits shared logic, no extra work needed.
internal class ItemHandler(IItemRepository repository, ILogger<SettingsService> logger)
    : SettingHandler<Item>("Item", repository, logger)
{ }
