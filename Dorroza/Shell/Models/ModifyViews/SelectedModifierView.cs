/*
 * One chosen modifier entry, costing Price times Quantity; ModifierCode may be null.
 */
namespace Dorroza.Shell.Models.ModifyViews
{
    public class SelectedModifierView
    {
        public ModifierCodeView? ModifierCode { get; set; }
        public decimal Price { get; set; }
        public int Quantity { get; set; }
    }
}
