/*
 * Asks the device application to exit and reports true. The awaited completed task only gives the
 * async method something to await.
 */
using Dorroza.Application;
using Dorroza.Settings.Layout.Controls.ButtonFunctions;

namespace Dorroza.Shell.ButtonFunctions.Handlers
{
    internal class ExitHandler : ButtonFunctionHandler
    {
        private readonly IDeviceApplication _application;

        public ExitHandler(IDeviceApplication application)
            : base(ButtonFunctionNames.Exit)
        {
            _application = application;
        }


        protected override async Task<bool> InvokeAsync()
        {
            _application.Exit();
            await Task.FromResult(0);
            return true;
        }
    }
}
