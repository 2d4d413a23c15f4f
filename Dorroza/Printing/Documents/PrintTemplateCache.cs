/*
 * Lazily loads and caches the parsed print template body for each station number. The settings
 * service is asked for the station, then its template number, then the template text. That text is
 * parsed, and the result is stored under the station number. Settings change events drop entries
 * so the next GetTemplate reloads them. The dictionary is the only shared state.
 */
using Dorroza.Application;
using Dorroza.Logging;
using Dorroza.Printing.Templates.Elements;
using Dorroza.Printing.Templates.Parsing;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Microsoft.Extensions.Logging;

namespace Dorroza.Printing.Documents;

internal class PrintTemplateCache : IPrintTemplateCache
{
    private readonly IDeviceHostConfigProperties _hostDevice;
    /// <summary>
    /// Keyed by station number. A stored null body records that this station's template could not
    /// be loaded or parsed.
    /// </summary>
    private readonly Dictionary<int, CachedPrintTemplate> _stationPrintTemplates = new();
    private readonly ILogger _logger;
    private readonly ISettingsService _settingsService;
    private readonly IPrintTemplateBodyParser _templateParser;

    public PrintTemplateCache(ISettingsService settingsService, IPrintTemplateBodyParser templateParser, IDeviceHostConfigProperties hostDevice, ILogger<PrintTemplateCache> logger)
    {
        _hostDevice = hostDevice;
        _logger = logger;
        _settingsService = settingsService;
        _templateParser = templateParser;
        _settingsService.DeviceChanged += SettingsService_DeviceChanged;
        _settingsService.PrintTemplateChanged += SettingsService_PrintTemplateChanged;
        _settingsService.StationChanged += SettingsService_StationChanged;
    }

    public Templates.Elements.Body? GetTemplate(int station)
    {
        // A cached null is returned as is, so a failed load is not retried until an event evicts
        // the entry.
        if (_stationPrintTemplates.TryGetValue(station, out var cachedPrintTemplate))
            return cachedPrintTemplate.Body;

        return LoadStation(station);
    }

    private Body? LoadStation(int stationNumber)
    {
        var station = _settingsService.GetStation(stationNumber);
        // These two failure paths return without caching, so a missing station or unassigned
        // template is looked up again on every call.
        if (station == null)
        {
            _logger.LogError("Printing disabled due to station not found.");
        }
        else if (station.PrintTemplate == null)
        {
            _logger.LogError("Printing disabled due to no print template defined for station.");
        }
        else
        {
            return LoadTemplate(station.PrintTemplate.Value, stationNumber);
        }

        return null;
    }

    private Body? LoadTemplate(int templateNumber, int stationNumber)
    {
        var printTemplate = _settingsService.GetPrintTemplate(templateNumber, false);
        Body? template = null;
        if (printTemplate == null)
        {
            _logger.LogError("Printing disabled due to template {Template} not found.", templateNumber);
        }
        else
        {
            try
            {
                // Only ParserException is handled. Other exceptions from the parser propagate and
                // leave nothing cached.
                template = _templateParser.Parse(printTemplate.Body);
            }
            catch (ParserException ex)
            {
                _logger.LogAndReportError(ex, "Failed loading print template body.");
                _logger.LogError("Printing disabled due to template body not parsing.");
            }
        }

        // Both successes and failures are cached. TryAdd keeps any entry that already exists for
        // the station.
        _stationPrintTemplates.TryAdd(stationNumber, new CachedPrintTemplate(template));
        return template;
    }

    private void SettingsService_DeviceChanged(int deviceNumber)
    {
        // Only changes to the device this host runs as clear the cache, and then they clear every
        // station.
        if (_hostDevice.Number == deviceNumber)
            _stationPrintTemplates.Clear();
    }

    private void SettingsService_StationChanged(int stationNumber)
    {
        // Only the changed station is evicted. Other stations keep their cached bodies.
        _stationPrintTemplates.Remove(stationNumber);
    }

    private void SettingsService_PrintTemplateChanged(int templateNumber)
    {
        // Every station is evicted whatever template number changed, because the cache does not
        // track which template a station uses.
        _stationPrintTemplates.Clear();
    }

    private class CachedPrintTemplate
    {
        public CachedPrintTemplate(Body? body)
        {
            Body = body;
        }

        public int? PrintTemplate { get; set; }

        public Body? Body { get; }
    }
}
