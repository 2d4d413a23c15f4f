/*
 * Holds the settings service, phone parser and logger shared by all replacers, and builds a new
 * ParameterReplacer for each call from the order, item, modifier, optional flag, printer, station
 * and print count.
 */
using Dorroza.PhoneNumber;
using Dorroza.Settings;
using Microsoft.Extensions.Logging;

namespace Dorroza.Printing.Documents.Generation;

internal class ParameterReplacerFactory : IParameterReplacerFactory
{
    private readonly ILogger _logger;
    private readonly IPhoneNumberParser _phoneParser;
    private readonly ISettingsService _settingsService;

    /// <summary>
    /// The logger is typed for DocumentPrinter, so replacer errors are logged under that category.
    /// </summary>
    public ParameterReplacerFactory(ISettingsService settingsService, IPhoneNumberParser phoneParser, ILogger<DocumentPrinter> logger)
    {
        _logger = logger;
        _phoneParser = phoneParser;
        _settingsService = settingsService;
    }

    public IParameterReplacer CreateReplacer(PrintOrder order, PrintItem currentItem, PrintItem currentModifier, bool optional, int printer, int station, int printCount)
    {
        return new ParameterReplacer(order, currentItem, currentModifier, optional, printer, station, _settingsService, _phoneParser, _logger, printCount);
    }
}
