/*
 * Finalizes a generated order. The name falls back from the order's own name to its source id and
 * then to a resource string. Multi-unit items whose modifiers contain a delimiter entry are split
 * into one item per unit: FinalizeModifiers sets aside the modifiers ahead of the first delimiter,
 * SplitItem clones the item once per unit, GetModifiers picks each clone's segment, and
 * AddLeadingModifiers puts the set-aside modifiers at the front of every clone.
 */
using Dorroza.Api.Order;

namespace Dorroza.Ingestion.Printer.Generation
{
	class OrderFinalizer : IOrderFinalizer
	{
		public string FinalizeName(NewOrderInternal order)
		{
			if (order == null)
			{
				throw new ArgumentNullException(nameof(order));
			}
			if (!string.IsNullOrWhiteSpace(order.Name))
			{
				return order.Name;
			}
			return string.IsNullOrWhiteSpace(order.SourceId) ? Resources.NoName : order.SourceId;
		}


		public List<NewOrderItem> FinalizeModifiers(NewOrderInternal order, string delimiter)
		{
			// A blank delimiter returns the order's own list, not a copy.
			if (string.IsNullOrWhiteSpace(delimiter))
			{
				return order.Items;
			}
			var result = new List<NewOrderItem>();
			foreach (var item in order.Items)
			{
				if (item.Quantity == 1 || item.Modifiers == null || item.Modifiers.Count == 0)
				{
					result.Add(item);
					continue;
				}
				var leading = string.Equals(delimiter, item.Modifiers[0].Name, StringComparison.OrdinalIgnoreCase);
				var delimiterCount = item.Modifiers.Count(m => string.Equals(delimiter, m.Name, StringComparison.OrdinalIgnoreCase));
				var leadingModifiers = new List<NewOrderItemModifier>();
				// Splitting needs at least one delimiter and no more delimiters than units;
				// otherwise the item is kept whole. Example: quantity 2 with modifiers A, D, B, D,
				// C (D the delimiter) becomes two items with A, B and A, C.
				if (delimiterCount > 0 && delimiterCount <= item.Quantity)
				{
					if (!leading)
					{
						while (item.Modifiers.Count > 0 && !string.Equals(delimiter, item.Modifiers[0].Name, StringComparison.OrdinalIgnoreCase))
						{
							leadingModifiers.Add(item.Modifiers[0]);
							// This removes modifiers from the original item's own list, so that
							// segment counting starts at a delimiter.
							item.Modifiers.RemoveAt(0);
						}
					}
					var items = SplitItem(item, delimiter);
					if (leadingModifiers.Count > 0)
					{
						items = AddLeadingModifiers(items, leadingModifiers);
					}
					result.AddRange(items);
				}
				else
				{
					result.Add(item);
				}
			}
			return result;
		}


		private List<NewOrderItem> AddLeadingModifiers(List<NewOrderItem> items, List<NewOrderItemModifier> leadingModifiers)
		{
			foreach (var item in items)
			{
				if (item.Modifiers == null)
				{
					item.Modifiers = new List<NewOrderItemModifier>();
				}
				item.Modifiers.InsertRange(0, leadingModifiers);
			}
			return items;
		}


		private List<NewOrderItem> SplitItem(NewOrderItem originalItem, string delimiter)
		{
			var items = new List<NewOrderItem>();
			for (var i = 0; i < originalItem.Quantity; i++)
			{
				var newItem = originalItem.Clone(false);
				newItem.Quantity = 1;
				newItem.Modifiers = GetModifiers(originalItem.Modifiers, i, delimiter);
				items.Add(newItem);
			}
			return items;
		}


		private List<NewOrderItemModifier> GetModifiers(List<NewOrderItemModifier> modifiers, int itemIndex, string delimiter)
		{
			var result = new List<NewOrderItemModifier>();
			var currentIndex = -1;
			foreach (var modifier in modifiers)
			{
				if (string.Equals(delimiter, modifier.Name, StringComparison.OrdinalIgnoreCase))
				{
					currentIndex++;
				}
				else if (currentIndex == itemIndex)
				{
					result.Add(modifier);
				}
				else if (currentIndex > itemIndex)
				{
					break;
				}
			}
			return result;
		}
	}
}
