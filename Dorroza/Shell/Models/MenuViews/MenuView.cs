/*
 * A menu for display, holding its categories in a list that starts empty.
 */
namespace Dorroza.Shell.Models.MenuViews
{
    public class MenuView
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public List<MenuCategoryView> Categories { get; set; } = new List<MenuCategoryView>();
    }
}
