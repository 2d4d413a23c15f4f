/*
 * A modifier code; ModifierGroupItemView checks its Type against No.
 */
namespace Dorroza.Shell.Models.ModifyViews
{ 
    public class ModifierCodeView
    {
        public Guid Id { get; set; }

        public string Code { get; set; }

        public ModifierCodeViewType Type { get; set; }
    }
}
