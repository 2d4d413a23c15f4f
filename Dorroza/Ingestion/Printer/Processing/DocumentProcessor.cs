using Dorroza.Api.Order;
using Dorroza.Ingestion.Printer.Generation;
using Dorroza.Ingestion.Printer.Generation.Resolution;
using Dorroza.Ingestion.Printer.Logging;
using Dorroza.Ingestion.Printer.Persistence;
using Dorroza.Logging;
using Dorroza.Ordering;
using Dorroza.Printing.Documents;
using Dorroza.Threading;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Dorroza.Ingestion.Printer.Processing;

/// <summary>
/// Queues documents in memory and in the database, then turns them into orders on a background
/// worker. Each document taken from the queue is removed from storage whatever the outcome.
/// </summary>
internal class DocumentProcessor : IDocumentProcessor
{
	public DocumentProcessor
	(
		IOrderingService                 orderingService,
		IOrderGeneratorFactory           orderGeneratorFactory,
		IPrintTemplateCache              templateCache,
		IIngestRepository                repository,
		IDocumentTranslator              translator,
		IDocumentLogger                  documentLogger,
		IOrderLogger                     orderLogger,
		IOptions<IngestionSettings>      loggingOptions,
		IBackgrounderFactory             backgrounderFactory,
		ILogger<DocumentProcessor>       logger
	)
	{
		// ProcessAsync runs on each wake; InitializeAsync reloads documents stored before a
		// restart.
		_backgrounder        = backgrounderFactory.Create(ProcessAsync, InitializeAsync, null, logger);
		_documentLogger      = documentLogger;
		_logger              = logger;
		_loggingSettings     = loggingOptions.Value;
		_orderGeneratorFactory = orderGeneratorFactory;
		_orderLogger           = orderLogger;
		_orderingService       = orderingService;
		_repository            = repository;
		_templateCache         = templateCache;
		_translator            = translator;
	}

	public void Queue(Document document, bool clearPhone = false)
	{
		var documentWithInfo = _translator.ToDocumentWithInfo(document, clearPhone);

		// The stored row lets a document that is queued but not yet processed survive a restart.
		// It is written before the document enters the queue, so a pass already running cannot
		// take the document and remove its row before the row exists.
		_repository.AddDocument(documentWithInfo.Info);

		using (_lockObject.EnterScope())
		{
			_queue.Add(documentWithInfo);
		}

		_backgrounder.Wake();
	}

	public Guid? Application { get; set; }

	public int QueueCount => _queue.Count;

	public event Action<PrinterIngestionFailure>? ProcessingFailed;

	public void Start() => _backgrounder.Start();
	public void Stop()  => _backgrounder.Stop();

	// Test seam.
	internal async Task InitializeAsync(CancellationToken cancellationToken)
	{
		// This method may fire while some documents are currently being processed (for instance if the processing
		// connection fails). We need to take note of documents added while in the dying context so that
		// documents added in the dying context are not lost.
		var documents = await _repository.GetDocumentsAsync(cancellationToken);

		using (_lockObject.EnterScope())
		{
			// Storage holds every queued document that has not been processed, so it replaces the memory queue.
			_queue.Clear();
			_queue.AddRange(documents.Select(_translator.ToDocumentWithInfo));
		}

		_logger.LogDebug("Loaded {Count} printer ingestion documents from storage.", documents.Length);
	}

	// Test seam.
	internal async Task<int> ProcessAsync(CancellationToken _)
	{
		// Copy the entire (ever-changing) queue and then clear it. Documents added while processing is done
		// (including documents that are next in line) will not be cleared.
		var queue = new List<DocumentWithInfo>();
		using (_lockObject.EnterScope())
		{
			queue.AddRange(_queue);
			_queue.Clear();
		}

		// Read once per pass, so every document in one batch uses the same template even if the
		// cache changes meanwhile.
		var template = _templateCache.GetTemplate();
		if (template is null)
		{
			_logger.LogError("Failed ingesting document due to no template.");

			// With no template, each copied document is reported and deleted without an order, so
			// it is not retried.
			foreach (var item in queue)
			{
				RaiseFailure(PrinterIngestionFailureReason.NoTemplate, item.Document);
				await _repository.RemoveDocumentAsync(item.Info);
			}

			return -1;
		}

		foreach (var item in queue)
		{
			await ProcessDocumentAsync(item, template);
		}

		return -1;
	}

	private async Task<NewOrderInternal?> GenerateOrderAsync(Document document, Printing.Templates.Elements.Body template)
	{
		// Only ResolverException counts as a template mismatch; any other exception reaches
		// ProcessDocumentAsync and is reported as Unknown.
		try
		{
			var generator = _orderGeneratorFactory.CreateGenerator(document, template);
			return generator.Generate();
		}
		catch (ResolverException ex)
		{
			// There was something wrong with the template and/or the document vs the template.

			_logger.LogWarning("Failed generating order: {Message}", ex.Message);
			await LogDocumentAsync(document, false);
			RaiseFailure(PrinterIngestionFailureReason.TemplateMismatch, document);

			return null;
		}
	}

	private async Task LogDocumentAsync(Document document, bool ingestionSucceeded)
	{
		// Failures are always logged; successful documents only when the Document setting is on.
		if (_loggingSettings.Document || !ingestionSucceeded)
			await _documentLogger.LogDocumentAsync(document, ingestionSucceeded);
	}

	private async Task LogOrderAsync(NewOrderInternal order)
	{
		// Orders follow the same Document setting as documents.
		if (_loggingSettings.Document)
			await _orderLogger.LogOrderAsync(order);
	}

	private async Task ProcessDocumentAsync(DocumentWithInfo documentWithInfo, Printing.Templates.Elements.Body template)
	{
		var document = documentWithInfo.Document;

		try
		{
			await LogDocumentAsync(document, true);
			var order = await GenerateOrderAsync(document, template);

			if (order is not null)
			{
				// The phone is cleared before the order is logged or sent, so neither carries it.
				if (documentWithInfo.ClearPhone)
				{
					((NewOrder)order).Phone = null;
				}

				await LogOrderAsync(order);
				// Application must be set by now; if it is null the exception is caught below and
				// the document is reported as Unknown.
				await _orderingService.AddOrderAsync(order, Application!.Value);
			}
		}
		catch (Exception exception)
		{
			_logger.LogAndReportError(exception, "Unexpected error generating order from document via printer ingestion.");
			await LogDocumentAsync(document, false);
			RaiseFailure(PrinterIngestionFailureReason.Unknown, document);
		}
		finally
		{
			// Runs on success and on failure, so a failed document is dropped rather than retried.
			await _repository.RemoveDocumentAsync(documentWithInfo.Info);
		}
	}

	private void RaiseFailure(PrinterIngestionFailureReason reason, Document document)
	{
		// Listeners run on the processing thread, before the document is removed from storage.
		ProcessingFailed?.Invoke(new PrinterIngestionFailure(reason, document));
	}

	private readonly IBackgrounder _backgrounder;
	private readonly IDocumentLogger _documentLogger;
	private readonly IOrderLogger _orderLogger;
	private readonly ILogger<DocumentProcessor> _logger;
	private readonly IngestionSettings _loggingSettings;
	private readonly IOrderGeneratorFactory _orderGeneratorFactory;
	private readonly IOrderingService _orderingService;
	private readonly IIngestRepository _repository;
	private readonly IPrintTemplateCache _templateCache;
	private readonly IDocumentTranslator _translator;
	private readonly Lock _lockObject = new();
	private readonly List<DocumentWithInfo> _queue = [];
}
