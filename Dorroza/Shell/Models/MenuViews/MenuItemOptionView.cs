/*
 * A selectable option under a menu item, with price, ordered and availability data.
 */
namespace Dorroza.Shell.Models.MenuViews
{
    public class MenuItemOptionView
    {
        public Guid ItemId { get; set; }

        public string Name { get; set; }

        public decimal Price { get; set; }

        public string PriceFormatted
        {
            get
            {
                // Whole prices drop their decimals: 5.00 formats with C0 as $5 under en-US, while
                // 5.50 uses C and gives $5.50.
                if (Price % 1 == 0)
                    return Price.ToString("C0");
                else
                    return Price.ToString("C");
            }
        }

        public bool HasPrice => Price != 0M;

        public bool HasRequiredModifiers { get; set; }

        public bool IsOrdered { get; set; }

        public MenuItemAvailabilityView Availability { get; set; } = new MenuItemAvailabilityView();
    }
}
