/*
 * The item being modified, whose Total adds ItemPrice to every group's Total; ModifierGroups has
 * no initializer and must be set before Total is read.
 */
namespace Dorroza.Shell.Models.ModifyViews
{
    public class ModifyView
    {
        public string ItemName { get; set; }

        public Guid ItemId { get; set; }

        public decimal ItemPrice { get; set; }

        public int ModifierListWidth { get { return 350; } }

        public List<ModifierGroupView> ModifierGroups { get; set; }

        public decimal Total => ItemPrice + ModifierGroups.Sum(i => i.Total);
    }
}
