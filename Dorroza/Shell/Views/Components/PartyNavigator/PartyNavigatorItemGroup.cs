/*
 * Holds a named group of order items with an optional value and a computed total.
 */
using System.Collections.Generic;
using System.Linq;
using Dorroza.Shell.Models.OrderViews;

namespace Dorroza.Shell.Views.Components.PartyNavigator
{
    public class PartyNavigatorItemGroup
    {
        public string Name { get; set; } = "";
        public object? Value { get; set; } = null;
        public List<OrderItemView> Items { get; set; } = new();
        /// <summary>
        /// Voided items are skipped, so an empty or fully voided group totals 0.
        /// </summary>
        public decimal Total => Items.Where(i => !i.Voided).Sum(i => i.Price);
    }
}
