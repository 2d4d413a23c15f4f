/*
 * Keeps the parsed body of one selected print template and reloads it when the settings service
 * reports that template changed. Choosing a number subscribes to change events and parses at once;
 * choosing null unsubscribes and clears the body. A missing or unparsable template leaves the body
 * null, which callers see as having no template.
 */
using Dorroza.Printing.Templates.Elements;
using Dorroza.Printing.Templates.Parsing;
using Dorroza.Settings;
using Dorroza.Logging;
using Microsoft.Extensions.Logging;
using SitePrintTemplate = Dorroza.Settings.Site.PrintTemplate;

namespace Dorroza.Ingestion.Printer.Processing;

internal class PrintTemplateCache : IPrintTemplateCache
{
	public PrintTemplateCache(ISettingsService settingsService, IPrintTemplateBodyParser templateParser, ILogger<PrintTemplateCache> logger)
	{
		_logger          = logger;
		_settingsService = settingsService;
		_templateParser  = templateParser;
	}

	public Body? GetTemplate() => _templateBody;

	public void SetTemplate(int? number)
	{
		// Choosing the current number again does nothing, so the template is neither reloaded nor
		// subscribed twice.
		if (number == _templateNumber)
			return;

		if (number is not null)
		{
			// Subscribe only on the first non-null choice; switching between numbers keeps the one
			// handler.
			if (_templateNumber is null)
				_settingsService.PrintTemplateChanged += SettingsService_PrintTemplateChanged;

			_templateNumber = number;
			LoadTemplate();
		}
		else
		{
			_settingsService.PrintTemplateChanged -= SettingsService_PrintTemplateChanged;
			_templateBody   = null;
			_templateNumber = null;
		}
	}

	private void LoadTemplate()
	{
		var template = _settingsService.GetPrintTemplate(_templateNumber!.Value);

		if (template is null)
		{
			_logger.LogError("Printer order ingestion disabled due to template {Template} not found.", _templateNumber);
			_templateBody = null;
			return;
		}

		try
		{
			_templateBody = _templateParser.Parse(template.Body);
		}
		catch (ParserException ex)
		{
			_logger.LogAndReportError(ex, "Failed loading print template body.");
			// Specific error reported above.
			_logger.LogError("Printer order ingestion disabled due to template body not parsing.");
			_templateBody = null;
		}
	}

	private void SettingsService_PrintTemplateChanged(int templateNumber)
	{
		// Changes to other templates are ignored.
		if (templateNumber == _templateNumber)
			LoadTemplate();
	}

	private readonly ILogger _logger;
	private readonly ISettingsService _settingsService;
	private Body? _templateBody;
	private int? _templateNumber;
	private readonly IPrintTemplateBodyParser _templateParser;
}
