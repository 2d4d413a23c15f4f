/*
 * Builds an order by walking the resolver's template matches in order and then finalizing it. An
 * item or modifier match first opens or selects the current item or modifier in the shared
 * context. Each text element of the match's template is then parsed against the block at the same
 * position of the match's single line. Its values go to the replaceable processor, which was built
 * over that same context, so it writes into the current order, item or modifier.
 */
using Dorroza.Api.Order;
using Dorroza.Printing.Documents;
using Dorroza.Printing.Templates.Elements;
using Dorroza.Ingestion.Printer.Generation.Exceptions;
using Dorroza.Ingestion.Printer.Generation.Replaceables;
using Dorroza.Ingestion.Printer.Generation.Resolution;

namespace Dorroza.Ingestion.Printer.Generation
{
	using Text = Dorroza.Printing.Templates.Elements.Text;

	class OrderGenerator : IOrderGenerator
	{
		internal OrderGenerator(ITemplateResolver templateResolver, ITextParser textParser, IReplaceableProcessorFactory replaceableProcessorFactory, IOrderFinalizer orderFinalizer)
		{
			_orderFinalizer = orderFinalizer;
			// _context is set by its field initializer before this body runs, so the processor
			// receives the live context that every match writes through.
			_replaceableProcessor = replaceableProcessorFactory.CreateProcessor(_context);
			_templateResolver = templateResolver;
			_textParser = textParser;
		}


		public NewOrderInternal Generate()
		{
			var matches = _templateResolver.Resolve();
			foreach (var match in matches)
			{
				ProcessMatch(match);
			}
			FinalizeOrder();
			return _context.Order;
		}


		private void EnsureItem(TemplateMatch match)
		{
			// A new item starts when none exists yet or when the match's item index does not
			// increase over the last item match's, meaning the template has restarted its item
			// section.
			if (_lastItemIndex == null || match.ItemIndex <= _lastItemIndex.Value)
			{
				var item = new NewOrderItem() { Name = string.Empty, Quantity = 1, Price = 0, Ignore = match.IgnoreItem };
				_context.Order.Items ??= new List<NewOrderItem>();
				_context.Order.Items.Add(item);
				_context.Item = item;
			}
			_lastItemIndex = match.ItemIndex;
		}


		private void EnsureModifier(TemplateMatch match)
		{
			var order = _context.Item;
			order.Modifiers ??= new List<NewOrderItemModifier>();
			// ModifierLevel must be set, and an Item match must come first so that _context.Item
			// exists. Level 0 is the item's own list, and each further level descends into the
			// last modifier's child list, creating it if absent. For example, level 2 gives the
			// child list of the last child of the item's last modifier.
			var modifiers = GetModifiers(order.Modifiers, 0, match.ModifierLevel!.Value);
			// A template line with a ModifierName replaceable starts a new modifier. A line
			// without one continues the last modifier at that level, which Last() requires to
			// exist.
			if (GetReplaceableNames(match.Element.Elements).Contains("ModifierName"))
			{
				var modifier = new NewOrderItemModifier() { Quantity = 1, Name = string.Empty, Price = 0 };
				modifiers.Add(modifier);
				_context.Modifier = modifier;
				return;
			}
			_context.Modifier = modifiers.Last();
		}


		private void FinalizeOrder()
		{
			var delimiter = _templateResolver.ModifiersDelimiter;
			if (!string.IsNullOrEmpty(delimiter))
			{
				_context.Order.Items = _orderFinalizer.FinalizeModifiers(_context.Order, delimiter);
			}
			_context.Order.Name = _orderFinalizer.FinalizeName(_context.Order);
		}


		private static List<NewOrderItemModifier> GetModifiers(List<NewOrderItemModifier> modifiers, int currentLevel, int targetLevel)
		{
			if (currentLevel == targetLevel)
			{
				return modifiers;
			}
			var modifier = modifiers.Last();
			modifier.Modifiers ??= new List<NewOrderItemModifier>();
			return GetModifiers(modifier.Modifiers, currentLevel + 1, targetLevel);
		}


		private static HashSet<string> GetReplaceableNames(List<Element> elements)
		{
			var tokens = elements.OfType<Text>().SelectMany(i => i.Tokens).Where(i => i.IsReplaceable);
			return tokens.Select(i => i.Value).ToHashSet();
		}


		private void ProcessMatch(TemplateMatch match)
		{
			var template = match.Element;
			// Single throws unless the match has exactly one line.
			var document = match.Lines.Single();
			switch (match.Type)
			{
				case TemplateMatchType.Item:
					EnsureItem(match);
					break;
				case TemplateMatchType.Modifier:
					EnsureModifier(match);
					break;
			}
			// Template elements and document blocks are paired by position; non-text elements are
			// skipped but still advance the index.
			for (var i = 0; i < template.Elements.Count; i++)
			{
				var elementTemplate = template.Elements[i];
				if (elementTemplate.Type == ElementType.Text)
				{
					ProcessText((Text)elementTemplate, document.Blocks[i]);
				}
			}
		}


		private void ProcessText(Text template, TextBlock document)
		{
			if (template.Optional && document.Text == string.Empty)
			{
				return;
			}
			var replaceables = template.Tokens.Where(i => i.IsReplaceable).Select(i => i.Value).ToArray();
			if (replaceables.Length == 0)
			{
				return;
			}
			var values = _textParser.Parse(template, document).ParsedValues;
			// The i-th replaceable token receives the i-th parsed value.
			for (var i = 0; i < replaceables.Length; i++)
			{
				var replaceable = replaceables[i];
				var value = values[i];
				_replaceableProcessor.Apply(replaceable, value);
			}
		}


		private readonly ReplaceableContext _context = new();
		private readonly IOrderFinalizer _orderFinalizer;
		private readonly IReplaceableProcessor _replaceableProcessor;
		private readonly ITemplateResolver _templateResolver;
		private readonly ITextParser _textParser;
		private int? _lastItemIndex;
	}
}
