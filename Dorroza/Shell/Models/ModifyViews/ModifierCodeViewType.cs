/*
 * Byte-backed enum of two modifier code view kinds, Normal and No.
 */
namespace Dorroza.Shell.Models.ModifyViews {
    public enum ModifierCodeViewType:byte {
        Normal, No
    }
}
