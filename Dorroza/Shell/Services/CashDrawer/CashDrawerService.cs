/*
 * Builds a table of cash drawers from settings when constructed, then opens or queries drawers by
 * their id. Cash-drawer plugins are loaded first and keyed by plugin id. Each configured drawer is
 * then bound to no device, to a printer's drawer through the printing service, or to a drawer from
 * its plugin. A drawer whose plugin is missing, or whose plugin returns no drawer, is reported in
 * an error dialog and skipped. Every other drawer is stored with its drawer number.
 */
using Dorroza.Components.Device;
using Dorroza.Plugins.CashDrawer;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.TemporarySettings;

namespace Dorroza.Shell.Services.CashDrawer
{
    public class CashDrawerService : ICashDrawerService
    {
        private readonly Dorroza.Shell.Services.Printing.IPrintingService _printingService;
        private IMessageDialogService _messageDialogService;
        private ISettingsService _settingsService;
        private Dictionary<Guid, ICashDrawerFactory> _cashDrawerDrivers = new Dictionary<Guid, ICashDrawerFactory>();
        private Dictionary<Guid, LocalCashDrawer> _localCashDrawers = new Dictionary<Guid, LocalCashDrawer>();

        public CashDrawerService(Dorroza.Shell.Services.Printing.IPrintingService printingService, IMessageDialogService messageDialogService, ISettingsService settingsService)
        {
            _messageDialogService = messageDialogService;
            _printingService = printingService;
            _settingsService = settingsService;

            foreach (var plugin in _settingsService.GetPlugins().Where(i=>i.Type==PluginType.CashDrawer))
            {
                var assembly = HardwareServiceHelper<ICashDrawerFactory>.LoadPlugin(plugin.AssemblyPath);
                var parser = HardwareServiceHelper<ICashDrawerFactory>.CreateFactory(assembly);
                if (parser != null)
                {
                    // Only the first factory the assembly yields is kept, and null is stored if it
                    // yields none. Dictionary.Add throws if two plugins share an id, which aborts
                    // construction.
                    _cashDrawerDrivers.Add(plugin.Id, parser.FirstOrDefault());
                }
            }

            foreach(var drawer in _settingsService.GetCashDrawers())
            {
                ICashDrawer? iCashDrawer = null;
                if (drawer.Type==DrawerType.None)
                {
                }
                else if(drawer.Type==DrawerType.PrinterInterface)
                {
                    iCashDrawer = _printingService.GetCashDrawer(drawer.PrinterId);
                }
                else
                {
                    // TryGetValue leaves plugin null both when the id is absent and when a null
                    // factory was stored for it, so both cases take the error path.
                    _cashDrawerDrivers.TryGetValue(drawer.CashDrawerPluginId, out var plugin);
                    if(plugin == null)
                    {
                        _messageDialogService.PromptErrorAsync(Dorroza.Shell.Resources.CashDrawerService.UnableToFindPluginForCashDrawer+" "+ drawer.Name);
                        continue;
                    }

                    // Only DataBits is set, so every other CashDrawerSettings member keeps its
                    // default value.
                    var settings = new CashDrawerSettings
                    {
                        DataBits = 8
                    };
                    iCashDrawer= plugin.GetDrawer(settings);
                    if (iCashDrawer == null)
                    {
                        _messageDialogService.PromptErrorAsync(Dorroza.Shell.Resources.CashDrawerService.ErrorInitializingCashDrawer + " " + drawer.Name);
                        continue;
                    }
                }
                // Drawers of type None, and printer drawers that the printing service could not
                // resolve, are still stored with a null CashDrawer. For these, OpenDrawer returns
                // false and IsDrawerOpen returns false.
                var localCashDrawer = new LocalCashDrawer { CashDrawer = iCashDrawer, DrawerNumber = drawer.DrawerNumber };
                // Add throws if two configured drawers share an Id.
                _localCashDrawers.Add(drawer.Id, localCashDrawer);
            }
        }

        public bool IsDrawerOpen(Guid cashDrawerId)
        {
            // An unknown id gives a default KeyValuePair whose Value is null, so the null checks
            // cover missing ids.
            var drawer = _localCashDrawers.Where(i => i.Key == cashDrawerId).FirstOrDefault().Value;
            return drawer?.CashDrawer != null && drawer.CashDrawer.IsDrawerOpen(drawer.DrawerNumber);
        }

        /// <summary>
        /// True only means the open command was passed to the device. It does not confirm that the
        /// drawer actually opened.
        /// </summary>
        public bool OpenDrawer(Guid cashDrawerId, string message = null)
        {
            var drawer = _localCashDrawers.Where(i => i.Key == cashDrawerId).FirstOrDefault().Value;
            if(drawer==null || drawer.CashDrawer==null)
                return false;

            drawer.CashDrawer.OpenDrawer(drawer.DrawerNumber);
            return true;
        }
    }
}
