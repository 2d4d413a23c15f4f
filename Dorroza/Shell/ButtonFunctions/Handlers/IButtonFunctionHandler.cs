/*
 * Declares a named button action that runs asynchronously with its parameters and reports success
 * as a bool.
 */
using Dorroza.Shell.Views.Components;
using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Shell.ButtonFunctions.Handlers {
    public interface IButtonFunctionHandler {
        string Name { get; }

        Task<bool> InvokeAsync(IButtonFunctionParameters functionParameters);
    }
}
