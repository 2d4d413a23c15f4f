/*
 * Runs a script through a script host resolved from the service provider on each invocation. The
 * script text is built inline and drives a ButtonChooser: it clears its choices, then adds choices
 * and reads a choice twice. The engine is reset before the script runs, and the function reports
 * true once execution completes.
 */
using Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;
using Dorroza.Shell.Scripting;
using Dorroza.Shell.Services.InputDialog;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Shell.ButtonFunctions.Handlers
{
    internal class ScriptHandler : ButtonFunctionHandler<ScriptParameters>
    {
        private readonly IInputDialogService _inputDialogService;
        private readonly IServiceProvider _serviceProvider;

        public ScriptHandler(IInputDialogService inputDialogService,
                             IServiceProvider serviceProvider) : base("Script")
        {
            _inputDialogService = inputDialogService;
            _serviceProvider = serviceProvider;
        }

        protected override async Task<bool> InvokeAsync(ScriptParameters functionParameters)
        {
            // The host is resolved on every call rather than injected, so each press gets whatever
            // instance the container's registration for IScriptHost provides.
            var scriptHost = _serviceProvider.GetRequiredService<IScriptHost>();

            var code = @"

                ButtonChooser.ClearChoices();
                ButtonChooser.AddChoice(""Choice 1"");
                ButtonChooser.AddChoice(""Choice 2"");

                var ret = ButtonChooser.GetChoice();

                ButtonChooser.AddChoice(""Choice 3"");
                ButtonChooser.AddChoice(""Choice 4"");

                var ret = ButtonChooser.GetChoice();

            ";

            scriptHost.ResetEngine();

            await scriptHost.ExecuteScriptAsync(code);

            return true;
        }
    }
}
