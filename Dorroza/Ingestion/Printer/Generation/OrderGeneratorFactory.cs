/*
 * Holds the services shared by all order generation and builds one generator per document and
 * template pair. Each call makes a new exception processor and TemplateResolver for that pair and
 * hands the resolver to a new OrderGenerator. The resolver, plus the generator's context and item
 * tracking, therefore belong to one call, while the injected services are reused by every
 * generator this factory creates.
 */
using Dorroza.Ingestion.Printer.Generation.Exceptions;
using Dorroza.Ingestion.Printer.Generation.Replaceables;
using Dorroza.Ingestion.Printer.Generation.Resolution;
using Dorroza.Printing.Documents;
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Ingestion.Printer.Generation
{
	public class OrderGeneratorFactory : IOrderGeneratorFactory
	{
		/// <summary>
		/// Every argument is stored as is; none is checked for null here.
		/// </summary>
		public OrderGeneratorFactory(ILineComparer lineComparer, ILineBalancer lineBalancer, ITextParser textParser, IReplaceableProcessorFactory replaceableProcessorFactory, IExceptionProcessorFactory exceptionProcessorFactory, IDocumentPreprocessor preprocessor, IItemProcessorFactory itemProcessorFactory, 
			IItemsEndIndexCalculatorFactory itemsEndIndexCalculatorFactory, IDocumentHelper documentHelper, IOrderFinalizer orderFinalizer)
		{
			_documentHelper = documentHelper;
			_exceptionProcessorFactory = exceptionProcessorFactory;
			_itemProcessorFactory = itemProcessorFactory;
			_itemsEndIndexCalculatorFactory = itemsEndIndexCalculatorFactory;
			_lineBalancer = lineBalancer;
			_lineComparer = lineComparer;
			_orderFinalizer = orderFinalizer;
			_preprocessor = preprocessor;
			_replaceableProcessorFactory = replaceableProcessorFactory;
			_textParser = textParser;
		}


		public IOrderGenerator CreateGenerator(Document document, Body template)
		{
			// This is created per call, unlike the other collaborators, which are shared.
			var exceptionProcessor = _exceptionProcessorFactory.CreateProcessor();
			var templateResolver = new TemplateResolver(document, template, _lineComparer, _lineBalancer, exceptionProcessor, _preprocessor, _itemProcessorFactory, _itemsEndIndexCalculatorFactory, _documentHelper);
			// The generator creates its replaceable processor from this factory over its own
			// context.
			return new OrderGenerator(templateResolver, _textParser, _replaceableProcessorFactory, _orderFinalizer);
		}


		private readonly IDocumentHelper _documentHelper;
		private readonly IExceptionProcessorFactory _exceptionProcessorFactory;
		private readonly IItemProcessorFactory _itemProcessorFactory;
		private readonly IItemsEndIndexCalculatorFactory _itemsEndIndexCalculatorFactory;
		private readonly ILineBalancer _lineBalancer;
		private readonly ILineComparer _lineComparer;
		private readonly IOrderFinalizer _orderFinalizer;
		private readonly IDocumentPreprocessor _preprocessor;
		private readonly IReplaceableProcessorFactory _replaceableProcessorFactory;
		private readonly ITextParser _textParser;
	}
}
