using Dorroza.Application;
using Dorroza.Printing.Documents;
using Dorroza.Printing.Printer;
using Dorroza.Printing.Status;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using PrinterStatus = Dorroza.Printing.Status.PrinterStatus;

namespace Dorroza.Printing.Processing;

/// <summary>
/// Owns the host device's printers, keyed by printer number, and prints jobs either on them or on a
/// short-lived printer built for another device's printer. Changes are queued by number and applied
/// lazily before printing or listing.
/// </summary>
internal class PrintJobPrinter : IPrintJobPrinter
{
    public PrintJobPrinter(
        IEnumerable<IPrinterFactory> printerFactories,
        ISettingsService settingsService,
        IDeviceHostConfigProperties deviceHost,
        IPrinterStatusService statusService,
        IPrinterFormatter formatter,
        IServiceProvider serviceProvider,
        IPrinterProfileManager printerProfileManager,
        ILogger<PrintingService> logger)
    {
        _formatter = formatter;
        _hostDevice = deviceHost.Number;
        _logger = logger;
        // Copied so the factory sequence is enumerated once; order matters because the first
        // factory whose CanCreate accepts a setting wins.
        _printerFactories = [..printerFactories];
        _settingsService = settingsService;
        _serviceProvider = serviceProvider;
        _statusService = statusService;
        _printerProfileManager = printerProfileManager;
    }
    
    #region IPrintJobPrinter members
    
    public IReadOnlyList<int> ChangedPrinters
        => [.._changedPrinters];
    
    public int PrinterCount
        => _printers.Count;
    
    public IPrinter[] Printers
        => [.._printers.Values];
    
    /// <summary>
    /// Returns null for a number that is not a host printer. Otherwise connects if needed, so
    /// asking for status can open a connection.
    /// </summary>
    public async Task<PrinterStatus?> GetPrinterStatusAsync(
        int printerNumber, 
        CancellationToken cancellationToken)
    {
        // get the printer
        IPrinter? printer;
        lock (_lockObject)
        {
            if (!_printers.TryGetValue(printerNumber, out printer))
                return null;
        }
        
        // return its current status
        var status = await EnsureAvailableAsync(printer, null, cancellationToken);
        return status;
    }
    
    public int[] GetPrinterNumbers()
    {
        lock (_lockObject)
            return [.._printers.Keys];
    }

    /// <summary>
    /// Applies pending changes first so callers never see a printer whose settings were already
    /// replaced.
    /// </summary>
    public IEnumerable<IPrinter> GetPrinters()
    {
        ProcessPrinterChanges();
        lock (_lockObject)
            return [.._printers.Values];
    }

    /// <summary>
    /// Fills the dictionary without the lock, so it is expected to run before any other member is
    /// used. A setting that no factory accepts, or that lacks endpoint settings, is skipped rather
    /// than failing the rest.
    /// </summary>
    public void Initialize()
    {
        if (_printerFactories.Count == 0)
        {
            _logger.LogError("No printer factories found.");
            return;
        }
        
        var printerSettings = _settingsService.GetPrinters(_hostDevice);
        if (printerSettings.Count == 0)
        {
            _logger.LogInformation("No printers configured for this device.");
            return;
        }
        
        foreach (var setting in printerSettings)
        {
            var printer = CreatePrinter(setting);
            if (printer is not null)
                _printers.Add(setting.Number, printer);
        }
    }

    /// <summary>
    /// Only queues the affected printers; returns false when no host printer uses that endpoint, so
    /// callers can tell whether anything will be rebuilt.
    /// </summary>
    public bool OnIPEndpointChanged(int ipEndpoint)
    {
        var changedPrinterSettings = _settingsService
            .GetPrinters(_hostDevice)
            .Where(i => i.IPEndpoint == ipEndpoint)
            .ToArray();
        if (changedPrinterSettings.Length == 0)
            return false;

        lock (_lockObject)
        {
            foreach (var setting in changedPrinterSettings)
                _changedPrinters.Add(setting.Number);
        }
        
        return true;
    }

    public void OnPrinterChanged(int printer)
    {
        lock (_lockObject)
            _changedPrinters.Add(printer);
    }

    /// <summary>
    /// Failure is returned for an unknown printer, a disconnected host printer, an unavailable
    /// printer or a print error. Remote printers never return Failure: a failed remote job is
    /// handed back to the router and reported as Reroute.
    /// </summary>
    public async Task<PrintResult> PrintAsync(
        PrintJob printJob, 
        CancellationToken cancellationToken)
    {
        // if changed, update / remove / insert printers as needed
        ProcessPrinterChanges();
        
        // get printer
        var isRemote = GetPrinter(
            printJob.Printer, 
            out var printer);
        if (printer is null)
        {
            _logger.LogError("Printer {Printer} not found.", printJob.Printer);
            return PrintResult.Failure;
        }
        
        // if host printer and not connected assume disconnected and return failed
        // this handles upload failure of a remote printer - status update will occur soon in any case
        if (!isRemote && !printer.IsConnected)
        {
            _logger.LogWarning(
                "Printer {Printer} is not connected, will wait for the status monitor to connect it.",  
                GetLogDescription(printer));
            return PrintResult.Failure;
        }
        
        // do the printing
        PrintResult result;
        try
        {
            // print document
            result = await PrintAsync(printer, printJob, isRemote, cancellationToken);

            // if this was a remote printer, deal with any disconnection, decide how to handle a failure
            // (dispose of this instance as necessary)
            if (isRemote)
                result = await ProcessRemoteResult(printer, printJob, result);
        }
        finally
        {
            // A remote printer instance is created per job, so it is always disposed, even when
            // printing or rerouting throws.
            if (isRemote)
                printer.Dispose();
        }

        return result;
    }

    /// <summary>
    /// Iterates without the lock, so it should run once processing has stopped.
    /// </summary>
    public void Terminate()
    {
        // have to do this else the socket may stay open for a while, during which a restart will fail
        foreach (var printer in _printers.Values.Where(i => i.IsConnected))
            Disconnect(printer);
    }
    
    #endregion
    
    #region public methods
    
    /// <summary>
    /// Virtual printers are built from their settings alone; every other type needs a resolvable IP
    /// endpoint or null is returned.
    /// </summary>
    private IPrinter? CreatePrinter(Dorroza.Settings.Site.Printer setting)
    {
        // get the factory for this type of printer
        var printerFactory = _printerFactories
            .FirstOrDefault(f => f.CanCreate(setting));
        if (printerFactory == null)
        {
            _logger.LogError("No factory found for printer '{Printer}'.", setting.Name);
            return null;
        }
        
        // a virtual printer needs no endpoint, so its factory creates it from the settings alone
        if (setting.Type == PrinterType.Virtual)
            return printerFactory.CreatePrinter(setting, null);
            
        // if local printer, get IP endpoint settings
        return TryGetIpEndpointSettings(setting, out var ipEndpointSettings) 
            ? printerFactory.CreatePrinter(setting, ipEndpointSettings) 
            : null;
    }
    
    /// <summary>
    /// A printer missing from settings counts as remote, so a job for it is not treated as a host
    /// job.
    /// </summary>
    public bool IsRemotePrinter(int printer)
    {
        var printerSettings = _settingsService.GetPrinter(printer);
        return printerSettings == null || printerSettings.Device != _hostDevice;
    }
    
    private IPrinter? CreateRemotePrinter(int printer)
    {
        var setting = _settingsService.GetPrinter(printer);
        // Null for the host's own printers, so a host printer absent from the dictionary (e.g.
        // disabled or not creatable) is never printed through a temporary instance.
        return setting is null || setting.Device == _hostDevice 
            ? null 
            : CreatePrinter(setting);
    }
    
    #endregion
    
    #region private methods
    
    private void Disconnect(IPrinter printer)
    {
        try
        {
            printer.Disconnect();
        }
        catch (PrinterException e)
        {
            _logger.LogError("Error disconnecting from {Printer}: {Message}", GetLogDescription(printer), e.Message);
        }
    }
    
    /// <summary>
    /// Returns NotReachable on a connect error, NoPaper, NonResponsive after failed status checks,
    /// otherwise Normal. A status error is retried once, but not right after a fresh connect, since
    /// that failure is taken as real rather than stale.
    /// </summary>
    private async Task<PrinterStatus> EnsureAvailableAsync(
        IPrinter printer, 
        PrintJob? printJob, 
        CancellationToken cancellationToken)
    {
        var retry = false;
        var justConnected = false;

        do
        {
            // connect if necessary and required profile(s) are applied
            if (!printer.IsConnected)
            {
                _logger.LogDebug("Connecting to printer {Printer}.", GetLogDescription(printer));

                try
                {
                    // this will attempt to connect if disconnected
                    // will do nothing if already connected
                    await printer.ConnectAsync(cancellationToken);
                    
                    // ensure required profile(s) are applied to the printer
                    await _printerProfileManager.EnsureProfileAppliedAsync(
                        printer, 
                        false, 
                        cancellationToken);
                    
                    // log success and mark just connected (status likely to be stale)
                    if (printer.IsConnected)
                    {
                        _logger.LogInformation("Connected to printer {Printer}.", GetLogDescription(printer));
                        justConnected = true;
                    }
                }
                catch (PrinterException e)
                {
                    _logger.LogError("Error connecting to printer {Printer}: {Message}", 
                        GetLogDescription(printer), e.Message);
                    return PrinterStatus.NotReachable;
                }
            }

            // check printer status
            try
            {
                _logger.LogDebug("Checking printer status of {Printer}.", GetLogDescription(printer));
                
                var printerStatus = await printer.GetStatusAsync(cancellationToken);
                if (printerStatus == Dorroza.Printing.Printer.PrinterStatus.NoPaper)
                {
                    // only log for print jobs (status monitor poll handles this)
                    if (printJob != null)
                        _logger.LogWarning("Failed printing job {Job} to {Printer}: No paper", 
                            printJob.Id, GetLogDescription(printer));
                    return PrinterStatus.NoPaper;
                }
                
                retry = false;
            }
            
            // one retry if isn't just connected
            catch (PrinterException e)
            {
                // Second failure, or first failure on a fresh connection, gives up.
                if (retry || justConnected)
                {
                    _logger.LogError("Error getting status for {Printer}: {Message}", 
                        GetLogDescription(printer), e.Message);
                    return PrinterStatus.NonResponsive;
                }
                
                // retry
                retry = true;
            }
        }
        // retry loop
        while (retry);

        return PrinterStatus.Normal;
    }
    
    private static string GetLogDescription(IPrinter printer)
        => $"printer '{printer.Name}' on {printer.ConnectionName}";
    
    /// <summary>
    /// Returns true only for a remote printer; host printers give false, and an unknown number
    /// gives false with a null printer, which the caller must check first.
    /// </summary>
    private bool GetPrinter(
        int printerNumber, 
        out IPrinter? printer)
    {
        // get if host printer
        lock (_lockObject)
        {
            if (_printers.TryGetValue(printerNumber, out var p))
            {
                printer = p;
                return false;
            }
        }

        // else is remote so return remote printer
        printer = CreateRemotePrinter(printerNumber);
        return printer != null;
    }
    
    /// <summary>
    /// The job's own status is recorded only for host printers; remote statuses belong to their
    /// owning device.
    /// </summary>
    private async Task<PrintResult> PrintAsync(
        IPrinter printer, 
        PrintJob printJob, 
        bool isRemote, 
        CancellationToken cancellationToken)
    {
        // ensure printer is available
        var status = await EnsureAvailableAsync(printer, printJob, cancellationToken);

        // set printer status on the host only
        if (!isRemote)
            _statusService.SetStatus(printJob.Printer, status);
        
        if (status != PrinterStatus.Normal)
            return PrintResult.Failure;
        
        // format document
        var document = _formatter.Format(printJob.Document, printer);

        // print document
        try
        {
            _logger.LogInformation("Printing job {Job} to {Printer}.", printJob.Id, GetLogDescription(printer));
            await printer.PrintAsync(document, cancellationToken);
        }
        catch (PrinterException e)
        {
            _logger.LogError("Error printing job {Job} to {Printer}: {Message}", 
                printJob.Id, GetLogDescription(printer), e.Message);
            return PrintResult.Failure;
        }

        return PrintResult.Success;
    }

    /// <summary>
    /// Process host printer changes
    /// </summary>
    public void ProcessPrinterChanges()
    {
        // get and clear list of changed printers
        List<int> printers;
        lock (_lockObject)
        {
            // return if no changes
            if (_changedPrinters.Count == 0)
                return;

            // The set is copied and cleared under the lock so changes arriving during rebuild are
            // kept for the next call.
            printers = [.._changedPrinters];
            _changedPrinters.Clear();
        }
        
        // process changes
        // note that a printer may appear in this list but the actual change
        // may already have been picked up by another printer queued before it, 
        // hence distinguishing behaviours
        lock (_lockObject)
        foreach (var printerNumber in printers)
        {
            // retrieve updated printer settings
            var printerSettings = _settingsService.GetPrinter(printerNumber, true);
            
            // if existing printer...
            _printers.TryGetValue(printerNumber, out var printer);
            if (printer != null)
            {
                // disconnect if connected
                if (printer.IsConnected)
                {
                    _logger.LogDebug("Disconnecting changed {Printer}.", GetLogDescription(printer));

                    try
                    {
                        printer.Disconnect();
                    }
                    catch (PrinterException e)
                    {
                        _logger.LogWarning("Error disconnecting {Printer}: {Message}", 
                            GetLogDescription(printer), e.Message);
                    }
                }

                // discard existing printer
                printer.Dispose();
                _printers.Remove(printerNumber);

                // clear printer status
                _statusService.SetStatus(printerNumber, PrinterStatus.NotDetermined);
                
                // if deleted, disabled, or no longer reside on this device
                if (printerSettings == null || printerSettings.Deleted || printerSettings.Disabled || 
                    printerSettings.Device != _hostDevice)
                {
                    _logger.LogDebug(
                        "Removing {Printer} that was deleted, disabled, or no longer belongs to this device.", 
                        GetLogDescription(printer));
                    continue;
                }
                
                // otherwise, re-create
                var factory = _printerFactories
                    .FirstOrDefault(f => f.CanCreate(printerSettings));
                if (factory is null)
                {
                    _logger.LogError("No factory found for printer {Printer}.", printerNumber);
                    continue;
                }
                
                _logger.LogDebug("Updating {Printer}.", GetLogDescription(printer));
                IPEndpoint? ipSetting = null;
                if (printerSettings.Type == PrinterType.Virtual || TryGetIpEndpointSettings(printerSettings, out ipSetting))
                {
                    var updatedPrinter = factory.CreatePrinter(printerSettings, ipSetting!);
                    _printers.Add(printerNumber, updatedPrinter!);
                }
            }
            
            // if not existing but local printer, add new printer
            else if (printerSettings != null && !printerSettings.Deleted && !printerSettings.Disabled && 
                     printerSettings.Device == _hostDevice)
            {
                var factory = _printerFactories
                    .FirstOrDefault(f => f.CanCreate(printerSettings));
                if (factory is null)
                {
                    _logger.LogError("No factory found for printer '{Printer}'.", printerSettings.Name);
                    continue;
                }
                
                _logger.LogDebug("Adding new printer '{Printer}'.", printerSettings.Name);
                IPEndpoint? ipEndpointSettings = null;
                if (printerSettings.Type == PrinterType.Virtual || TryGetIpEndpointSettings(printerSettings, out ipEndpointSettings))
                {
                    var newPrinter = factory.CreatePrinter(printerSettings, ipEndpointSettings!);
                    _printers.Add(printerNumber, newPrinter!);
                }
            }
        }
    }

    /// <summary>
    /// Remote instances are always disconnected after one job. A failure becomes Reroute after the
    /// job is queued with the router, which is resolved from the container on each call rather than
    /// injected.
    /// </summary>
    private async Task<PrintResult> ProcessRemoteResult(
        IPrinter printer, 
        PrintJob printJob, 
        PrintResult result)
    {
        Disconnect(printer);
        if (result == PrintResult.Failure)
        {
            var printRouter = _serviceProvider.GetRequiredService<IDocumentRouter>();
            _logger.LogWarning(
                "Failed printing job {Job} to remote {Printer}.  Reattempting routing to owning device.",
                printJob.Id,
                GetLogDescription(printer));
            await printRouter.AddAsync(printJob);
            return PrintResult.Reroute;
        }

        return result;
    }

    /// <summary>
    /// Try getting IP endpoint settings
    /// </summary>
    /// <param name="setting">The printer that requires IP endpoint settings</param>
    /// <param name="ipEndpointSetting">IP endpoint settings, if found</param>
    /// <returns>True if IP endpoint settings exist; otherwise false</returns>
    private bool TryGetIpEndpointSettings(
        Dorroza.Settings.Site.Printer setting, 
        out IPEndpoint? ipEndpointSetting)
    {
        if (setting.IPEndpoint == null)
        {
            _logger.LogError("No IP endpoint settings configured for printer '{Printer}'.", setting.Name);
            ipEndpointSetting = null;
            return false;
        }
        
        ipEndpointSetting = _settingsService.GetIPEndpoint(setting.IPEndpoint.Value);
        if (ipEndpointSetting == null)
        {
            _logger.LogError("No IP endpoint settings found for printer '{Printer}'.", setting.Name);
            return false;
        }

        return true;
    }
    
    #endregion
    
    #region fields
    
    private readonly HashSet<int> _changedPrinters = [];
    private readonly IPrinterFormatter _formatter;
    private readonly int _hostDevice;
    private readonly Lock _lockObject = new();
    private readonly ILogger _logger;
    private readonly List<IPrinterFactory> _printerFactories;
    private readonly Dictionary<int, IPrinter> _printers = new();
    private readonly IServiceProvider _serviceProvider;
    private readonly ISettingsService _settingsService;
    private readonly IPrinterStatusService _statusService;
    private readonly IPrinterProfileManager _printerProfileManager;
    
    #endregion
}
