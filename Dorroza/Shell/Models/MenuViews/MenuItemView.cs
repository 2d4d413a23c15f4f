/*
 * A menu item for display, with price formatting, availability and its options; Visible defaults
 * to true, and Options and Availability start non-null.
 */
namespace Dorroza.Shell.Models.MenuViews
{
    public class MenuItemView
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public Guid ItemId { get; set; }

        public decimal Price { get; set; }

        public string PriceFormatted
        {
            get
            {
                // Same rule as for options: a whole amount such as 12.00 shows without decimals,
                // anything else with the culture's default currency digits.
                if (Price % 1 == 0)
                    return Price.ToString("C0");
                else
                    return Price.ToString("C");
            }
        }

        public bool IsOrdered { get; set; }

        public bool HasPrice => Price != 0M;

        public bool HasRequiredModifiers { get; set; }

        public bool Visible { get; set; } = true;

        public MenuItemAvailabilityView Availability { get; set; } = new MenuItemAvailabilityView();

        public List<MenuItemOptionView> Options { get; set; } = new List<MenuItemOptionView>();        
    }
}
