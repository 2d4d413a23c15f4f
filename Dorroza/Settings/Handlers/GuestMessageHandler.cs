using Dorroza.Settings.Persistence;
using Dorroza.Settings.Site;
using Microsoft.Extensions.Logging;


namespace Dorroza.Settings.Handlers;

// Inherits shared logic, no extra work needed.
internal class GuestMessageHandler(IGuestMessageRepository repository, ILogger<SettingsService> logger)
    : SettingHandler<GuestMessage>("GuestMessage", repository, logger)
{ }
