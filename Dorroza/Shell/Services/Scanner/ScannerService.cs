/*
 * Finds a scanner plugin, opens its scanner with fixed serial settings, and republishes the
 * scanner's readings through this service's DataReceived event. Plugins are loaded into
 * _scannerDrivers by id, and the first driver the dictionary yields supplies the scanner. When no
 * scanner plugin is configured, the service stays without a scanner and shows no error.
 */
using Dorroza.Components.Device;
using Dorroza.Plugins.Scanning;
using Dorroza.Shell.Services.Settings;

namespace Dorroza.Shell.Services.Scanner;

public class ScannerService : IScannerService
{
    private readonly IMessageDialogService _messageDialogService;
    private readonly IScanner _scanner;
    private readonly Dictionary<Guid, IScannerFactory> _scannerDrivers = new Dictionary<Guid, IScannerFactory>();
    public event EventHandler<ScannerDataReceivedEventArgs> DataReceived;

    public ScannerService(IMessageDialogService messageDialogService, ISettingsService settingsService)
    {
        _messageDialogService = messageDialogService;

        IEnumerable<Dorroza.Shell.TemporarySettings.Plugin> scannerPlugins = settingsService.GetPlugins().Where(i => i.Type == Dorroza.Shell.TemporarySettings.PluginType.Scanner);

        // With no scanner plugins, the constructor ends silently and leaves _scanner null.
        if (!scannerPlugins.Any())
            return;

        foreach (var plugin in scannerPlugins)
        {
            var assembly = HardwareServiceHelper<IScannerFactory>.LoadPlugin(plugin.AssemblyPath);
            var factories = HardwareServiceHelper<IScannerFactory>.CreateFactory(assembly);
            if (factories != null)
                _scannerDrivers.Add(plugin.Id, factories.FirstOrDefault());
        }

        // With several plugins, only the first driver enumerated is used; a stored null driver
        // leads to the error below.
        Plugins.Scanning.IScannerFactory scannerDriver = _scannerDrivers.Values.FirstOrDefault();
        if (scannerDriver == null)
        {
            _messageDialogService.PromptErrorAsync(Resources.ScannerService.UnableToFindPluginForScanner);
            return;
        }

        // Port, speed and line settings are fixed here rather than read from settingsService.
        Dorroza.Plugins.Scanning.ScannerSettings settings = new Dorroza.Plugins.Scanning.ScannerSettings
        {
            DataBits = 8,
            BaudRate = 9600,
            ComPort = 4,
            Handshake = Dorroza.Plugins.Scanning.ScannerHandshake.None,
            InterfaceType = Dorroza.Plugins.Scanning.ScannerInterfaceType.Serial,
            Parity = Dorroza.Plugins.Scanning.ScannerParity.None
        };

        _scanner = scannerDriver.GetScanner();

        if (_scanner == null)
            _messageDialogService.PromptErrorAsync(Resources.ScannerService.ErrorInitializingScanner);
        else
        {
            // The handler is attached before Initialize, so it is already in place when the
            // scanner is set up.
            _scanner.DataReceived += new EventHandler<Dorroza.Plugins.Scanning.ScannerDataReceivedEventArgs>(_scanner_DataReceived);
            _scanner.Initialize(settings);
        }
    }

    void _scanner_DataReceived(object sender, Dorroza.Plugins.Scanning.ScannerDataReceivedEventArgs e)
    {
        // Readings reach subscribers only when there is a subscriber and the data is not null.
        // They are raised as a new args object with the same data and a null sender.
        if (DataReceived != null && e.Data != null)
        {
            var args = new Dorroza.Plugins.Scanning.ScannerDataReceivedEventArgs(e.Data);
            DataReceived(null, args);
        }
    }
}
