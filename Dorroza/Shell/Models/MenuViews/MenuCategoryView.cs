/*
 * A menu category for display, with its items plus selected and ordered flags; Items starts as an
 * empty list rather than null.
 */
namespace Dorroza.Shell.Models.MenuViews
{
    public class MenuCategoryView
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public bool Selected { get; set; }

        public bool IsOrdered { get; set; }

        public List<MenuItemView> Items { get; set; } = new List<MenuItemView>();
    }
}
