/*
 * Runs a macro's steps in list order through the button function processor. It returns true only
 * when there is at least one step and every step succeeds, and an empty step list returns false.
 */
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Settings.Layout.Controls.ButtonFunctions;

namespace Dorroza.Shell.ButtonFunctions.Handlers
{
    internal class MacroHandler : ButtonFunctionHandler<MacroParameters>
    {
        private readonly IButtonFunctionProcessor _buttonFunctionProcessor;

        public MacroHandler(IButtonFunctionProcessor buttonFunctionHandlerProcessor)
            : base(ButtonFunctionNames.Macro)
        {
            _buttonFunctionProcessor = buttonFunctionHandlerProcessor;
        }


        protected override async Task<bool> InvokeAsync(MacroParameters functionParameters)
        {
            if (functionParameters.Steps.Count > 0)
            {
                foreach (var step in functionParameters.Steps)
                {
                    // Each step carries its own function and parameters. If the second of three
                    // steps returns false, the third never runs.
                    var result = await _buttonFunctionProcessor.ProcessAsync(step.Function, step.Parameters);

                    if(result == false)
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }
    }
}
