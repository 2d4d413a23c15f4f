/*
 * Enumerates a component's states: rendered, processing, or error.
 */
namespace Dorroza.Shell.Models {
    public enum ComponentState {
        Rendered, Processing, Error
    }
}
