/*
 * Starts and stops the printer ingestion runner according to the integration settings. On
 * initialization it starts for the first enabled, non-deleted printer integration whose settings
 * list this host's device number, then it listens for integration changes. Each change is handled
 * on a background task, and a one-slot semaphore lets only one run at a time. A change either
 * stops the runner, refreshes the print template, or starts a newly qualifying integration.
 * _integrationNumber records the active integration, and null means stopped.
 */
using Dorroza.Application;
using Dorroza.Ingestion;
using Dorroza.Ingestion.Printer.Processing;
using Dorroza.Logging;
using Microsoft.Extensions.Logging;
using Dorroza.Settings;
using Dorroza.Settings.Integrations.System;
using Dorroza.Settings.Site;
using Dorroza.Threading.Tasks;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Ingestion.Printer;

internal class PrinterIngestor : IIngestor
{
    /// <summary>
    /// Raised on a background task for each document-processor failure while an integration is
    /// active; exceptions thrown by handlers are logged and reported, not propagated.
    /// </summary>
    public event Action<IIngestionFailure>? IngestionFailed;

    private readonly IDocumentProcessor _documentProcessor;
    private readonly int _hostDevice;
    /// <summary>
    /// Number of the integration currently driving the runner, or null when stopped; only
    /// StartAsync sets it and only StopAsync clears it.
    /// </summary>
    private int? _integrationNumber;
    private readonly ILogger _logger;
    private readonly IPrintTemplateCache _printTemplateCache;
    private readonly IRunner _runner;
    private readonly ISettingsService _settingsService;
    private readonly ISystemApplicationSettingsSerializer _systemApplicationSettingsSerializer;
    private readonly ITaskStatics _taskStatics;
    /// <summary>
    /// One-slot semaphore so integration change handlers run one at a time, keeping start and stop
    /// decisions consistent with _integrationNumber.
    /// </summary>
    private readonly SemaphoreSlim _integrationChangeLock = new(1, 1);

    public PrinterIngestor
    (
        IRunner runner,
        IDocumentProcessor documentProcessor,
        IPrintTemplateCache printTemplateCache,
        ISettingsService settingsService,
        ISystemApplicationSettingsSerializer systemApplicationSettingsSerializer,
        IDeviceHostConfigProperties hostDevice,
        ITaskStatics taskStatics,
        ILogger<PrinterIngestor> logger)
    {
        _documentProcessor = documentProcessor;
        _hostDevice = hostDevice.Number;
        _logger = logger;
        _printTemplateCache = printTemplateCache;
        _runner = runner;
        _settingsService = settingsService;
        _systemApplicationSettingsSerializer = systemApplicationSettingsSerializer;
        _taskStatics = taskStatics;
    }

    public async Task InitializeAsync(CancellationToken cancellationToken)
    {
        // Deleted, disabled and non-printer integrations are dropped before any settings are
        // deserialized.
        var integrations = _settingsService
            .GetIntegrations()
            .Where(i => !i.Deleted && !i.Disabled && i.SystemApplicationType == SystemApplicationType.Printer);

        foreach (var integration in integrations)
        {
            var printerSettings = (PrinterSettings)_systemApplicationSettingsSerializer
                .Deserialize(integration.SystemApplicationType!.Value, integration.SystemApplicationSettings);

            // Only the first integration listing this host's device is started; for example, if
            // integrations 3 and 5 both list device 7 and this host is device 7, the break leaves
            // 5 unstarted.
            if (printerSettings.Devices.Contains(_hostDevice))
            {
                await StartAsync(integration, printerSettings, cancellationToken);
                break;
            }
        }

        // Change events raised before this subscription are not observed; later ones go through
        // the serialized handler.
        _settingsService.IntegrationChanged += SettingsService_IntegrationChanged;
    }

    private void DocumentProcessor_ProcessingFailed(PrinterIngestionFailure reason)
    {
        // Copying the delegate to a local means the list checked for null is the same one invoked,
        // even if subscribers change in between.
        var ingestionFailed = IngestionFailed;

        if (ingestionFailed is not null)
        {
            // Subscribers run on a background task, so the raising document processor neither
            // waits on them nor sees their exceptions.
            _ = _taskStatics.Run(() =>
            {
                try
                {
                    ingestionFailed(reason);
                }
                catch (Exception exception)
                {
                    _logger.LogAndReportError(exception, "Unexpected exception reporting printer ingestion failure.");
                }
            });
        }
    }

    private async Task OnIntegrationChangeAsync(int integrationNumber)
    {
        var integration = _settingsService.GetIntegration(integrationNumber, true);

        // The change concerns the active integration: deletion, disabling or removal of this
        // host's device stops the runner, and anything else only refreshes the print template.
        if (integration.Number == _integrationNumber)
        {
            if (integration.Deleted || integration.Disabled)
            {
                await StopAsync();
            }
            else
            {
                var printerSettings = (PrinterSettings)_systemApplicationSettingsSerializer
                    .Deserialize(integration.SystemApplicationType!.Value, integration.SystemApplicationSettings);

                if (printerSettings.Devices.Contains(_hostDevice))
                {
                    // The runner keeps running; only the template is swapped.
                    _printTemplateCache.SetTemplate(printerSettings.PrintTemplate);
                }
                else
                {
                    await StopAsync();
                }
            }
        }
        else
        {
            // Another integration matters only while nothing is active; for example, with
            // integration 4 active, an enabled printer integration 9 listing this device is
            // ignored.
            if (integration.SystemApplicationType == SystemApplicationType.Printer&& !integration.Deleted && !integration.Disabled)
            {
                if (_integrationNumber is null)
                {
                    var printerSettings = (PrinterSettings)_systemApplicationSettingsSerializer
                        .Deserialize(integration.SystemApplicationType!.Value, integration.SystemApplicationSettings);

                    if (printerSettings.Devices.Contains(_hostDevice))
                    {
                        // Change handling has no caller token, so this start is not cancellable.
                        await StartAsync(integration, printerSettings, CancellationToken.None);
                    }
                }
            }
        }
    }

    public async Task TerminateAsync()
    {
        // Unsubscribing first stops new change handlers being queued.
        _settingsService.IntegrationChanged -= SettingsService_IntegrationChanged;

        if (_integrationNumber is not null)
        {
            await StopAsync();
        }
    }

    private void SettingsService_IntegrationChanged(int integrationNumber)
    {
        // Returns to the event source at once; failures while waiting or handling are logged and
        // reported instead of being lost on the discarded task.
        _ = _taskStatics.Run(async () =>
        {
            try
            {
                await _integrationChangeLock.WaitAsync();
                try
                {
                    await OnIntegrationChangeAsync(integrationNumber);
                }
                finally
                {
                    // Released in finally so one failed handler does not block every later change.
                    _integrationChangeLock.Release();
                }
            }
            catch (Exception exception)
            {
                _logger.LogAndReportError(exception, "Unexpected exception handling integration change.");
            }
        });
    }

    private async Task StartAsync(Integration integration, PrinterSettings settings, CancellationToken cancellationToken)
    {
        // The processor's application and the active number are set before the runner starts.
        _documentProcessor.Application = integration.Application;
        _integrationNumber = integration.Number;

        // Added on each start and removed on each stop, so there is one subscription per active
        // period.
        _documentProcessor.ProcessingFailed += DocumentProcessor_ProcessingFailed;
        _printTemplateCache.SetTemplate(settings.PrintTemplate);

        await _runner.StartAsync(cancellationToken);
    }

    private async Task StopAsync()
    {
        // Clearing _integrationNumber marks the ingestor stopped, which is what later lets
        // OnIntegrationChangeAsync start a different qualifying integration.
        _documentProcessor.Application = null;
        _integrationNumber = null;

        _documentProcessor.ProcessingFailed -= DocumentProcessor_ProcessingFailed;
        await _runner.StopAsync();
        // The template is cleared only after the runner has stopped.
        _printTemplateCache.SetTemplate(null);
    }
}
