using Dorroza.Settings.Persistence.Repository;
using Dorroza.Settings.Site;
using Microsoft.Extensions.Logging;


namespace Dorroza.Settings.Handlers;

// Inherits shared logic, no extra work needed.
internal class PrinterHandler(IPrinterRepository repository, ILogger<SettingsService> logger)
    : SettingHandler<Printer>("Printer", repository, logger)
{ }
