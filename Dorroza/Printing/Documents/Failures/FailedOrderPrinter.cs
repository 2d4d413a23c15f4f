/*
 * Prints orders that failed ingestion to the printer number held in system settings. For an API
 * order, the order is translated into a print model and printed as one order slip. That slip uses
 * the configured template, or the built-in OrderTemplate when no template number is set. If an
 * item template is configured, one slip per item follows. Order slips and directly submitted
 * documents get a warning banner inserted at the top, as wide as the widest text block but at
 * least 42 characters. Template numbers are resolved through settings and parsed; a parse failure
 * is logged and treated as no template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorroza.Logging;
using Dorroza.Printing.Documents.Generation;
using Dorroza.Printing.Templates.Elements;
using Dorroza.Printing.Templates.Parsing;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.Extensions.Logging;
using TemplateLine = Dorroza.Printing.Templates.Elements.Line;
using TemplateCut = Dorroza.Printing.Templates.Elements.Cut;

namespace Dorroza.Printing.Documents.Failures;

using Item = Dorroza.Printing.Templates.Elements.Item;
using Text = Dorroza.Printing.Templates.Elements.Text;

internal class FailedOrderPrinter : IFailedOrderPrinter
{
	private readonly IDocumentGeneratorFactory _documentGeneratorFactory;
	private readonly ILogger _logger;
	private readonly IPrintingService _printingService;
	private readonly ISettingsService _settingsService;
	private readonly IPrintTranslator _printTranslator;
	private readonly IPrintTemplateBodyParser _templateParser;

	public FailedOrderPrinter(IDocumentGeneratorFactory documentGeneratorFactory,
		ISettingsService settingsService,
		IPrintingService printingService,
		IPrintTranslator printTranslator,
		IPrintTemplateBodyParser templateParser,
		ILogger<FailedOrderPrinter> logger)
	{
		_documentGeneratorFactory = documentGeneratorFactory;
		_logger = logger;
		_printingService = printingService;
		_settingsService = settingsService;
		_printTranslator = printTranslator;
		_templateParser = templateParser;
	}
	/// <summary>
	/// The order slip always comes before the item slips. A null printer means nothing is printed
	/// at all, and no error is raised.
	/// </summary>
	public async Task PrintAsync(NewOrder newOrder)
	{
		var printer = GetPrinter();
		// GetPrinter only logs a warning when the settings object itself is missing; a null
		// printer value in existing settings also ends here, silently.
		if (printer == null)
		{
			return;
		}

		var order = _printTranslator.TranslateFromApi(newOrder);
		await PrintOrderAsync(order, printer.Value);
		await PrintItemsAsync(order, printer.Value);
	}

	/// <summary>
	/// The built-in OrderTemplate is used only when no template number is configured. If a number
	/// is set but the template is missing or fails to parse, body is null and the order slip is
	/// skipped.
	/// </summary>
	internal async Task PrintOrderAsync(PrintOrder order, int printer)
	{
		var body = LoadTemplate(_settingsService.GetSystemSettings()?.FailedOrderPrintTemplate, OrderTemplate);
		if (body == null)
		{
			_logger.LogAndReportError("Failed to load failed order item print template.");
			return;
		}

		// The generator gets every item of the order, the real printer, station 0 and print count
		// 1.
		var document = _documentGeneratorFactory
			.CreateGenerator(body, order, order.Items, printer, 0, 1)
			.Generate();

		await PrintAsync(document, printer, true);
	}

	/// <summary>
	/// There is no built-in fallback here, so with no item template nothing is printed. Each item
	/// gets its own document built from a one-element list, and no banner is added.
	/// </summary>
	internal async Task PrintItemsAsync(PrintOrder order, int printer)
	{
		var template = LoadTemplate(_settingsService.GetSystemSettings()?.FailedOrderItemPrintTemplate, null);
		if (template == null)
		{
			_logger.LogInformation("No item template defined for failed order items. Skipping item prints.");
			return;
		}

		foreach (var item in order.Items)
		{
			// Printer, station and print count are all passed to the generator as 0, while routing
			// below still uses the real printer number.
			var document = _documentGeneratorFactory
				.CreateGenerator(template, order, [item], 0, 0, 0)
				.Generate();

			await PrintAsync(document, printer, false);
		}
	}

	/// <summary>
	/// The caller's document is modified in place: a partial-cut line is appended at the end, and
	/// the banner is later inserted at the front.
	/// </summary>
	public async Task PrintAsync(Document document)
	{
		var printer = GetPrinter();
		if (!printer.HasValue)
		{
			return;
		}

		document.Lines.Add(new Line { Cut = Cut.Partial });
		await PrintAsync(document, printer.Value, true);
	}

	/// <summary>
	/// The width is measured before the banner is inserted, so only the document's own blocks set
	/// it. InsertRange at index 0 puts the banner above all existing lines.
	/// </summary>
	private async Task PrintAsync(Document document, int printer, bool addHeader)
	{
		var maxLineChars = GetMaxLineCharacters(document);
		if (addHeader)
		{
			var header = GetErrorHeader(maxLineChars);
			document.Lines.InsertRange(0, header);
		}

		await _printingService.RouteAsync(document, printer);
	}
	
	private int? GetPrinter()
	{
		var systemSettings = _settingsService.GetSystemSettings();
		if (systemSettings != null)
		{
			return systemSettings.FailedOrderPrinter;
		}

		_logger.LogWarning("No printer defined for failed orders.");
		return null;
	}

	/// <summary>
	/// Builds 12 lines: an asterisk rule, the alert, two reverse-printed messages, two plain
	/// messages and a closing rule, separated by feeds. All message text is double height and
	/// width.
	/// </summary>
	private static Line[] GetErrorHeader(int maxLineChars)
	{
		return
		[
			new Line { Blocks = [new TextBlock { Text = new string('*', maxLineChars), Alignment = Alignment.Center }] },
			new Line { Feed = 2 },
			new Line
			{
				Blocks =
				[
					new TextBlock
					{
						Text = $" {Resources.Alert} ",
						Alignment = Alignment.Center,
						Height = 2,
						Width = 2,
						Bold = true
					}
				]
			},
			new Line { Feed = 2 },
			new Line
			{
				Blocks =
				[
					new TextBlock
					{
						// The spaces on each side widen the reverse-printed band one character
						// past the text.
						Text = $" {Resources.IngestionFailureHeaderMessage1} ",
						Alignment = Alignment.Center,
						Height = 2,
						Width = 2,
						Bold = true,
						Reverse = true
					}
				]
			},
			new Line
			{
				Blocks =
				[
					new TextBlock
					{
						Text = $" {Resources.IngestionFailureHeaderMessage2} ",
						Alignment = Alignment.Center,
						Height = 2,
						Width = 2,
						Bold = true,
						Reverse = true
					}
				]
			},
			new Line { Feed = 2 },
			new Line
			{
				Blocks =
				[
					new TextBlock
					{
						Text = Resources.IngestionFailureHeaderMessage3,
						Alignment = Alignment.Center,
						Height = 2,
						Width = 2,
						Bold = true
					}
				]
			},
			new Line
			{
				Blocks =
				[
					new TextBlock
					{
						Text = Resources.IngestionFailureHeaderMessage4,
						Alignment = Alignment.Center,
						Height = 2,
						Width = 2,
						Bold = true
					}
				]
			},
			new Line { Feed = 2 },
			new Line { Blocks = [new TextBlock { Text = new string('*', maxLineChars), Alignment = Alignment.Center }] },
			new Line { Feed = 2 }
		];
	}

	/// <summary>
	/// This measures the longest single block, not the combined length of a line's blocks. A
	/// document with no blocks gives 0. The result has a floor of 42: a longest block of 30 gives
	/// 42, and one of 50 gives 50.
	/// </summary>
	private static int GetMaxLineCharacters(Document document)
	{
		var maxLineLength = document.Lines
			.Where(line => line.Blocks is { Count: > 0 })
			.SelectMany(line => line.Blocks!)
			.Select(block => block.Text.Length)
			.DefaultIfEmpty(0)
			.Max();

		return Math.Max(maxLineLength, 42);
	}

	/// <summary>
	/// There are three outcomes. With no number, defaultTemplate is returned, which may itself be
	/// null. With a number but no stored template, the result is null. If parsing throws a
	/// ParserException, it is logged and the result is null. Other exceptions propagate to the
	/// caller.
	/// </summary>
	private Body? LoadTemplate(int? templateNumber, Body? defaultTemplate)
	{
		if (!templateNumber.HasValue)
		{
			return defaultTemplate;
		}

		var printTemplate = _settingsService.GetPrintTemplate(templateNumber.Value, false);
		Body? template = null;
		if (printTemplate != null)
		{
			try
			{
				template = _templateParser.Parse(printTemplate.Body);
			}
			catch(ParserException e)
			{
				_logger.LogAndReportError(e, "Failed loading print template body.");
			}
		}

		return template;
	}

	/// <summary>
	/// A new tree is built on each access. It has the order header tokens (all but OrderName
	/// optional), a dashed fill line, the item section, two feeds and a partial cut.
	/// </summary>
	private Body OrderTemplate
	{
		get
		{
			return new Body
			{
				Elements =
				[
					new Feed { Count = 2 },
					new TemplateLine
					{
						Elements =
						[
							new Text { Value = "{OrderName}", Bold = true, Tokens = [new TextToken("OrderName", true)] }
						]
					},
					new TemplateLine
					{
						Elements =
						[
							new Text { Value = "{Table}", Bold = true, Optional = true, Tokens = [new TextToken("Table", true)] }
						]
					},
					new TemplateLine
					{
						Elements =
						[
							new Text
								{ Value = "{GuestPhone}", Bold = true, Optional = true, Tokens = [new TextToken("GuestPhone", true)] }
						]
					},
					new TemplateLine
					{
						Elements =
						[
							new Text
							{
								Value = "{RequestedDateTime}", Bold = true, Optional = true, Tokens = [new TextToken("RequestedDateTime", true)]
							}
						]
					},
					new Feed { Count = 1 },
					new TemplateLine
					{
						Elements =
						[
							new Text { Value = "{Destination}", Optional = true, Tokens = [new TextToken("Destination", true)] }
						]
					},
					new TemplateLine
					{
						Elements =
						[
							new Text { Value = "{Channel}", Optional = true, Tokens = [new TextToken("Channel", true)] }
						]
					},
					new Feed { Count = 1 },
					new TemplateLine { Elements = [new Fill { Text = "-" }] },
					TemplateItems,
					new Feed { Count = 2 },
					new TemplateCut { Full = false }
				]
			};
		}
	}

	/// <summary>
	/// Each item prints an optional guest line, a bold line with quantity and name, its modifiers,
	/// optional notes and a dashed separator. ItemName is the only required token.
	/// </summary>
	private Items TemplateItems
	{
		get
		{
			return new Items
			{
				Elements =
				[
					new Item
					{
						Elements =
						[
							new TemplateLine
							{
								Elements =
								[
									new Text { Value = "{ItemGuest}", Optional = true, Tokens = [new TextToken("ItemGuest", true)] }
								]
							},
							new TemplateLine
							{
								Elements = 
								[
									new Text { Value = "{ItemQuantity} ", Bold = true, Optional = true, Tokens = [new TextToken("ItemQuantity", true)] },
									new Text { Value = "{ItemName} ", Bold = true, Tokens = [new TextToken("ItemName", true)] },
								]
							},
							new TemplateLine { Elements = [ TemplateModifiers ] },
							new TemplateLine
							{
								Elements =
								[
									new Text { Value = "{ItemNotes}", Optional = true, Tokens = [new TextToken("ItemNotes", true)] }
								]
							},
							new TemplateLine { Elements = [new Fill { Text = "-" }] }
						]
					}
				]
			};
		}
	}

	/// <summary>
	/// Each modifier prints on one line, with an optional quantity in front of the required name.
	/// </summary>
	private Modifiers TemplateModifiers
	{
		get
		{
			return new Modifiers
			{
				Elements =
				[
					new Modifier
					{
						Elements =
						[
							new TemplateLine
							{
								Elements =
								[
									new Text
									{
										Value = "{ModifierQuantity} ", Optional = true, Tokens = [new TextToken("ModifierQuantity", true)]
									},
									new Text { Value = "{ModifierName} ", Tokens = [new TextToken("ModifierName", true)] }
								]
							}
						]
					}
				]
			};
		}
	}
}
