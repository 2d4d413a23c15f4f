/*
 * Declares two ways to run a button function, from a layout Button or from a function name with
 * parameters, each reporting success.
 */
using Dorroza.Shell.TemporarySettings.PanelControls;
using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Shell.ButtonFunctions {
    public interface IButtonFunctionProcessor {
        #region Methods

        Task<bool> ProcessAsync(Button button);
        Task<bool> ProcessAsync(string function, IButtonFunctionParameters functionParameters);

        #endregion Methods
    }
}
