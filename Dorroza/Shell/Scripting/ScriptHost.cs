/*
 * Runs JavaScript in one Jint engine that can reach CLR types, and exposes app objects to scripts
 * by name. The constructor subscribes to order, party and scanner events. When the order or party
 * changes, the new value is set as Order or Party and the matching script from scripting settings
 * runs, but only if that script is non-empty. ExecuteScriptAsync runs code on a worker thread,
 * shows any error in a dialog and returns false. ResetEngine replaces the engine, binds the shared
 * objects again, and then loads each stored script in turn.
 */
using static Dorroza.Shell.Resources;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.Printing;
using Dorroza.Shell.TemporarySettings;
using Jint;
using Jint.Runtime.Interop;
using Dorroza.Application;
using Dorroza.Components.Device;
using Dorroza.Ordering.User;
using Dorroza.Shell.Scripting;
using Dorroza.Shell.Services.CashDrawer;
using Dorroza.Shell.Services.Scanner;
using Dorroza.Shell.Services.Settings;
using Dorroza.Plugins.Printing;

using Dorroza.Plugins.Scanning;
using Jint.Native;
using ScriptHostResource = Dorroza.Shell.Resources.ScriptHost;

namespace Dorroza.Shell.Scripting
{
    public class ScriptHost : IScriptHost
    {
        /// <summary>
        /// ScriptableObject.ExceptionProtect writes here when a scripted call throws. Nothing in
        /// this class reads or clears it.
        /// </summary>
        public Exception? LastException { get; set; } = null;

        /// <summary>
        /// Binds to the current engine only, so values set here are lost when ResetEngine creates a
        /// new engine.
        /// </summary>
        public void SetValue(string name, object obj)
        {
            _engine.SetValue(name, obj);
        }
        /// <summary>
        /// Not readonly because ResetEngine replaces it. AllowClr lets scripts reach .NET objects
        /// and types.
        /// </summary>
        private  Engine _engine = new Engine(cfg => cfg.AllowClr());

        private readonly IDeviceApplication _deviceApplication;
        private readonly IInputDialogService _inputDialogService;
        private readonly IMessageDialogService _messageDialogService;
        private readonly IScannerService _scannerService;
        private readonly ISettingsService _settingsService;
        private readonly IUserOrderingState _userState;

        public ScriptHost(IMessageDialogService messageDialogService, IInputDialogService inputDialogService, IUserOrderingState userState, ISettingsService settingsService, IScannerService scannerService, IDeviceApplication deviceApplication)
        {   
            _deviceApplication = deviceApplication;
            _inputDialogService = inputDialogService;
            _messageDialogService = messageDialogService;
            _scannerService = scannerService;
            _settingsService = settingsService;
            _userState = userState;

            _userState.CurrentOrderChanged += UserState_CurrentOrderChanged;
            _userState.CurrentPartyChanged += UserState_CurrentPartyChanged;
            _scannerService.DataReceived += ScannerService_DataReceived;
            
            // Until ResetEngine runs, ButtonChooser is the only global bound. PrintHelper,
            // PrintJob and Site do not exist yet.
            var chooser = new ScriptableButtonChooser(this, inputDialogService);
            _engine.SetValue("ButtonChooser", chooser);
        }

        /// <summary>
        /// Scanned data is only shown in a prompt. The prompt goes through the device application's
        /// InvokeAsync instead of being opened directly on the thread that raised the event.
        /// </summary>
        private async void ScannerService_DataReceived(object? sender, ScannerDataReceivedEventArgs e)
        {
            await _deviceApplication.InvokeAsync(async () =>
                {
                    await _messageDialogService.PromptAsync("Scan Data: " + e.Data);
                }
            );
        }

        private async void UserState_CurrentPartyChanged(object? sender, CurrentPartyChangedEventArgs e)
        {
            // When the script is empty, Party is not updated in the engine, so scripts keep seeing
            // the previous party.
            if (string.IsNullOrEmpty(_settingsService.GetScriptingSettings().PartyChanged))
                return;

            _engine.SetValue("Party", e.NewParty);
            await ExecuteScriptAsync(_settingsService.GetScriptingSettings().PartyChanged);
        }

        private async void UserState_CurrentOrderChanged(object? sender, CurrentOrderChangedEventArgs e)
        {
            // When the script is empty, Order is not updated in the engine, so scripts keep seeing
            // the previous order.
            if (string.IsNullOrEmpty(_settingsService.GetScriptingSettings().OrderChanged))
                return;

            _engine.SetValue("Order", e.NewOrder);
            await ExecuteScriptAsync(_settingsService.GetScriptingSettings().OrderChanged);
        }

        public async Task<bool> ExecuteScriptAsync(string code)
        {
            try
            {
                // The script runs off the caller's thread, so a script that waits for staff's
                // answer (ButtonChooser.GetChoice) leaves the UI thread free to show the prompt.
                var engine = _engine;
                // Copying the field into a local means a ResetEngine during the run does not
                // change which engine this call uses.
                await Task.Run(() => engine.Execute(code));
            }
            catch (Exception ex)
            {
                // Shows the message of the inner exception when there is one, and otherwise the
                // outer exception's message.
                var errmsg = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
                await _messageDialogService.PromptErrorAsync(ScriptHostResource.ErrorExecutingScript+ " " + errmsg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The globals are bound before any stored script runs, so script code executed at load
        /// time can use them.
        /// </summary>
        public void ResetEngine()
        {
            _engine = new Engine(cfg=>cfg.AllowClr());
            _engine.SetValue("ButtonChooser", new ScriptableButtonChooser(this, _inputDialogService));
            _engine.SetValue("PrintHelper", new PrintHelper());
            _engine.SetValue("PrintJob", new PrintJob());
            _engine.SetValue("Order", _userState.CurrentOrder);
            _engine.SetValue("Party", _userState.CurrentParty);
            _engine.SetValue("Site", _settingsService.GetSiteSettings());

            var scripts = _settingsService.GetScripts();
            // Scripts run in list order in the same engine, so each later script can use what
            // earlier ones defined. A failing script is reported and the remaining scripts still
            // load.
            foreach (var script in scripts)
            {
                try
                {
                    _engine.Execute(script.Code);
                }
                catch(Exception ex)
                {
                    var errmsg = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
                    // The error prompt is not awaited, so loading continues without waiting for
                    // the dialog to close.
                    _messageDialogService.PromptErrorAsync($"{ScriptHostResource.ErrorLoadingScript} {script.Name}: {errmsg}");
                }
            }

        }
    }
}
