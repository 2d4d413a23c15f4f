/*
 * Exposes site settings held by an ISettingsHandler as typed lookups and change events, and adapts
 * device records into the shape IDeviceSettingsProvider consumers expect. InitializeAsync prepares
 * the handler and subscribes per-type change callbacks. LoadSettingsAsync then loads the data,
 * marks the service loaded, raises the load events and validates. RefreshSettingsAsync later pulls
 * updates and, when any type changed, raises SettingsChanged and validates again. WaitForLoadAsync
 * lets callers block until a load attempt has finished. Per-type change events fire synchronously
 * from handler callbacks, while SettingsChanged and ValidationStatusChanged run on thread-pool
 * tasks.
 */
using Dorroza.Devices;
using Dorroza.Logging;
using Dorroza.Settings.Refresh;
using Dorroza.Settings.Site;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using DeviceSettings = Dorroza.Settings.Site.DeviceSettings;
using Path = Dorroza.Settings.Site.Path;

namespace Dorroza.Settings;

class SettingsService : ISettingsServiceInternal, IDeviceSettingsProvider
{
    readonly ISettingsHandler _handler;
    /// <summary>
    /// Set to true only in OnLoaded and never reset, so it stays true after the first successful
    /// load even if later refreshes fail.
    /// </summary>
    bool _isLoaded;
    /// <summary>
    /// Works as a one-shot gate: it is created closed and opened by LoadSettingsAsync.
    /// </summary>
    readonly SemaphoreSlim _loadingSemaphore;
    readonly ILogger _logger;
    readonly IServiceProvider _serviceProvider;
    /// <summary>
    /// Last status published through ValidationStatusChanged. Because it starts as null, the first
    /// status from a validator counts as a change.
    /// </summary>
    SettingsValidationStatus? _validationStatus;

    public SettingsService(ISettingsHandler handler,
        IServiceProvider serviceProvider,
        ILogger<SettingsService> logger)
    {
        _handler = handler;
        // An initial count of 0 makes WaitForLoadAsync block until LoadSettingsAsync releases it.
        // The maximum of 1 means a Release while the count is already 1 throws
        // SemaphoreFullException.
        _loadingSemaphore = new SemaphoreSlim(0, 1);
        _logger = logger;
        _serviceProvider = serviceProvider;
    }

    public bool IsLoaded
    {
        get { return _isLoaded; }
    }

    bool IDeviceSettingsProvider.IsSettingsLoaded
    {
        get { return _isLoaded; }
    }

    public event Action<int>? ButtonConfigChanged;
    public event Action<int>? CapacityChanged;
    public event Action<int>? CapacityScheduleChanged;
    public event Action<int>? DayPartChanged;
    public event Action<int>? DestinationChanged;
    public event Action<int>? DeviceChanged;
    public event Action<int>? IntegrationChanged;
    public event Action<int>? IPEndpointChanged;
    public event Action<int>? KeyIngredientChanged;
    public event Action<int>? ItemFormatChanged;
    public event Action<int>? ItemChanged;
    public event Action? Loaded;
    public event Action<int>? OrderingChannelChanged;
    public event Action<int>? PrintConfigChanged;
    public event Action<int>? PrinterChanged;
    public event Action<int>? PrinterProfileChanged;
    public event Action<int>? PrintTemplateChanged;
    public event Action<int>? PriorityChanged;
    public event Action<int>? StationChanged;
    public event Action<int>? StationSummaryChanged;
    public event Action<int>? GuestMessageChanged;
    public event Action? SystemSettingsChanged;
    public event Action<int>? ThresholdChanged;
    public event Action? SettingsChanged;
    public event Action<SettingsValidationStatus>? ValidationStatusChanged;

    /// <summary>
    /// Device consumers see only device-record changes through this event, because add and remove
    /// forward to DeviceChanged rather than to the class-wide SettingsChanged.
    /// </summary>
    event Action<int>? IDeviceSettingsProvider.SettingsChanged
    {
        add { DeviceChanged += value; }
        remove { DeviceChanged -= value; }
    }
    event Action<int>? IDeviceSettingsProvider.IPEndpointSettingChanged
    {
        add { IPEndpointChanged += value; }
        remove { IPEndpointChanged -= value; }
    }
    /// <summary>
    /// Maps to the private DevicesLoaded event, which OnLoaded raises just before the public Loaded
    /// event.
    /// </summary>
    event Action? IDeviceSettingsProvider.SettingsLoaded
    {
        add { DevicesLoaded += value; }
        remove { DevicesLoaded -= value; }
    }
    event Action? DevicesLoaded;

    public void Dispose()
    {
        _loadingSemaphore.Dispose();
        GC.SuppressFinalize(this);
    }

    public ButtonConfig? GetButtonConfig(int number, bool includeInactive = false)
        => _handler.GetSingle<ButtonConfig>(number, includeInactive);

    public IReadOnlyList<ButtonConfig> GetButtonConfigs()
        => _handler.GetList<ButtonConfig>();

    public Capacity? GetCapacity(int capacity, bool includeInactive = false)
        => _handler.GetSingle<Capacity>(capacity, includeInactive);

    /// <summary>
    /// Returns null both when no capacity number is given and when no matching record is found. For
    /// example, capacity 3 whose record has Value 12 yields 12. The lookup passes no
    /// includeInactive argument.
    /// </summary>
    public int? GetCapacityValue(int? capacity)
        => capacity != null ? _handler.GetSingle<Capacity>(capacity.Value)?.Value : null;

    public CapacitySchedule? GetCapacitySchedule(int capacitySchedule, bool includeInactive = false)
        => _handler.GetSingle<CapacitySchedule>(capacitySchedule, includeInactive);

    public IReadOnlyList<CapacitySchedule> GetCapacitySchedules()
        => _handler.GetList<CapacitySchedule>();

    public DayPart? GetDayPart(int dayPart, bool includeInactive = false)
        => _handler.GetSingle<DayPart>(dayPart, includeInactive);

    public IReadOnlyList<DayPart> GetDayParts()
        => _handler.GetList<DayPart>();

    public Destination? GetDestination(int number, bool includeInactive = false)
        => _handler.GetSingle<Destination>(number, includeInactive);

    public IReadOnlyList<Destination> GetDestinations()
        => _handler.GetList<Destination>();

    public DeviceSettings? GetDevice(int number, bool includeInactive = false)
        => _handler.GetSingle<DeviceSettings>(number, includeInactive);

    public IReadOnlyList<DeviceSettings> GetDevices()
        => _handler.GetList<DeviceSettings>();

    /// <summary>
    /// Builds the device-layer view of a site device record. The lookup includes inactive devices,
    /// but a device flagged Deleted produces null, the same as a missing one.
    /// </summary>
    Dorroza.Devices.DeviceSettings? IDeviceSettingsProvider.GetSettings(int number)
    {
        var device = GetDevice(number, true);
        if (device is null || device.Deleted)
        {
            return null;
        }

        var settings = new Dorroza.Devices.DeviceSettings
        {
            ApiEnabled = device.ApiEnabled,
            ApiPort = device.ApiPort,
            Disabled = device.Disabled,
            LeaderPreferred = device.LeaderPreferred,
            Name = device.Name
        };

        // The address fields are filled only when the device names an endpoint and that endpoint
        // record exists. For example, a device pointing at endpoint 4 with no endpoint 4 stored
        // still returns settings, with IPAddress, Port and IPEndpoint left at their defaults.
        if (device.IPEndpoint != null)
        {
            var ipEndpoint = GetIPEndpoint(device.IPEndpoint.Value);
            if (ipEndpoint != null)
            {
                settings.IPAddress = ipEndpoint.IPAddress;
                settings.Port = ipEndpoint.Port;
                settings.IPEndpoint = device.IPEndpoint.Value;
            }
        }
        return settings;
    }

    public GuestMessage? GetGuestMessage(int number, bool includeInactive = false)
        => _handler.GetSingle<GuestMessage>(number, includeInactive);

    public IReadOnlyList<GuestMessage> GetGuestMessages()
        => _handler.GetList<GuestMessage>();

    public Integration? GetIntegration(int number, bool includeInactive = false)
        => _handler.GetSingle<Integration>(number, includeInactive);

    /// <summary>
    /// Returns the first integration whose Application matches, or null when none does.
    /// </summary>
    public Integration? GetIntegrationByApplication(Guid application, bool includeInactive = false)
        => _handler.GetList<Integration>().FirstOrDefault(i => i.Application == application);

    public IReadOnlyList<Integration> GetIntegrations()
        => _handler.GetList<Integration>();

    public IPEndpoint? GetIPEndpoint(int number, bool includeInactive = false)
        => _handler.GetSingle<IPEndpoint>(number, includeInactive);

    public ItemFormat? GetItemFormat(int number, bool includeInactive = false)
        => _handler.GetSingle<ItemFormat>(number, includeInactive);

    public IReadOnlyList<ItemFormat> GetItemFormats()
        => _handler.GetList<ItemFormat>();

    public Item? GetItem(int number, bool includeInactive = false)
        => _handler.GetSingle<Item>(number, includeInactive);

    public IReadOnlyList<Item> GetItems()
        => _handler.GetList<Item>();

    public ItemGroup? GetItemGroup(int number, bool includeInactive = false)
        => _handler.GetSingle<ItemGroup>(number, includeInactive);

    public KeyIngredient? GetKeyIngredient(int number, bool includeInactive = false)
        => _handler.GetSingle<KeyIngredient>(number, includeInactive);

    public IReadOnlyList<KeyIngredient> GetKeyIngredients()
        => _handler.GetList<KeyIngredient>();

    public OrderingChannel? GetOrderingChannel(int number, bool includeInactive = false)
        => _handler.GetSingle<OrderingChannel>(number, includeInactive);

    public IReadOnlyList<OrderingChannel> GetOrderingChannels()
        => _handler.GetList<OrderingChannel>();

    public Path? GetPath(int number, bool includeInactive = false)
        => _handler.GetSingle<Path>(number, includeInactive);

    public PrintConfig? GetPrintConfig(int number, bool includeInactive = false)
        => _handler.GetSingle<PrintConfig>(number, includeInactive);

    public IReadOnlyList<PrintConfig> GetPrintConfigs()
        => _handler.GetList<PrintConfig>();

    public PrintTemplate? GetPrintTemplate(int number, bool includeInactive = false)
        => _handler.GetSingle<PrintTemplate>(number, includeInactive);

    public PrinterProfile? GetPrinterProfile(int number, bool includeInactive = false)
        => _handler.GetSingle<PrinterProfile>(number, includeInactive);

    public IReadOnlyList<PrinterProfile> GetPrinterProfiles()
        => _handler.GetList<PrinterProfile>();

    public Printer? GetPrinter(int number, bool includeInactive = false)
        => _handler.GetSingle<Printer>(number, includeInactive);

    public IReadOnlyList<Printer> GetPrinters()
        => _handler.GetList<Printer>();

    /// <summary>
    /// Copies the printers whose Device equals the argument into a new list and returns a read-only
    /// wrapper over it. A device with no printers gets an empty list, not null.
    /// </summary>
    public IReadOnlyList<Printer> GetPrinters(int device)
    {
        var values = new List<Printer>();
        values.AddRange(_handler.GetList<Printer>().Where(i => i.Device == device));
        return values.AsReadOnly();
    }

    public Priority? GetPriority(int number, bool includeInactive = false)
        => _handler.GetSingle<Priority>(number, includeInactive);

    public IReadOnlyList<Priority> GetPriorities()
        => _handler.GetList<Priority>();

    public Reason? GetReason(int number, bool includeInactive = false)
        => _handler.GetSingle<Reason>(number, includeInactive);

    public IReadOnlyList<Reason> GetReasons()
        => _handler.GetList<Reason>();

    public ServiceItem? GetServiceItem(int number, bool includeInactive = false)
        => _handler.GetSingle<ServiceItem>(number, includeInactive);

    public IReadOnlyList<ServiceItem> GetServiceItems()
        => _handler.GetList<ServiceItem>();

    public Station? GetStation(int number, bool includeInactive = false)
        => _handler.GetSingle<Station>(number, includeInactive);

    public IReadOnlyList<Station> GetStations()
        => _handler.GetList<Station>();

    public StationSummary? GetStationSummary(int number, bool includeInactive = false)
        => _handler.GetSingle<StationSummary>(number, includeInactive);

    public Step? GetStep(int number, bool includeInactive = false)
        => _handler.GetSingle<Step>(number, includeInactive);

    public IReadOnlyList<Step> GetSteps()
        => _handler.GetList<Step>();

    /// <summary>
    /// SingleOrDefault throws if the handler holds more than one SystemSettings record. With none
    /// stored, callers get a freshly constructed instance with its default values.
    /// </summary>
    public SystemSettings GetSystemSettings()
        => _handler.GetList<SystemSettings>().SingleOrDefault() ?? new SystemSettings();

    public Threshold? GetThreshold(int number, bool includeInactive = false)
        => _handler.GetSingle<Threshold>(number, includeInactive);

    public Workflow? GetWorkflow(int number, bool includeInactive = false)
        => _handler.GetSingle<Workflow>(number, includeInactive);

    public IReadOnlyList<Workflow> GetWorkflows()
        => _handler.GetList<Workflow>();

    /// <summary>
    /// The peer number appears only in the debug log. The types returned are whatever the handler
    /// resolves for the requested type names.
    /// </summary>
    public async Task<SettingsResult> GetSettingsAsync(SettingsRequest request, int peer)
    {
        _logger.LogDebug("Retrieving settings for {Count} type(s) for Peer {Device}.",
            request.Types.Length, peer);

        var types = await _handler.GetSettingsAsync(request.Types);
        return new SettingsResult { Types = types };
    }

    public async Task InitializeAsync(CancellationToken cancellationToken)
    {
        _logger.LogDebug("Initializing settings.");

        // The handler is initialized before any subscriptions are registered, so each callback is
        // attached to a handler that is ready.
        await _handler.InitializeAsync(cancellationToken);

        // Each registration routes a handler change for one setting type to the matching public
        // event. ItemGroup, Path, Reason, ServiceItem, Step and Workflow have getters but no
        // registration here, so their changes raise no per-type event.
        _handler.SubscribeChanges<ButtonConfig>(OnButtonConfigChanged);
        _handler.SubscribeChanges<Capacity>(OnCapacityChanged);
        _handler.SubscribeChanges<CapacitySchedule>(OnCapacityScheduleChanged);
        _handler.SubscribeChanges<DayPart>(OnDayPartChanged);
        _handler.SubscribeChanges<Destination>(OnDestinationChanged);
        _handler.SubscribeChanges<DeviceSettings>(OnDeviceChanged);
        _handler.SubscribeChanges<GuestMessage>(OnGuestMessageChanged);
        _handler.SubscribeChanges<Integration>(OnIntegrationChanged);
        _handler.SubscribeChanges<IPEndpoint>(OnIPEndpointChanged);
        _handler.SubscribeChanges<ItemFormat>(OnItemFormatChanged);
        _handler.SubscribeChanges<Item>(OnItemChanged);
        _handler.SubscribeChanges<KeyIngredient>(OnKeyIngredientChanged);
        _handler.SubscribeChanges<OrderingChannel>(OnOrderingChannelChanged);
        _handler.SubscribeChanges<PrintConfig>(OnPrintConfigChanged);
        _handler.SubscribeChanges<Printer>(OnPrinterChanged);
        _handler.SubscribeChanges<PrinterProfile>(OnPrinterProfileChanged);
        _handler.SubscribeChanges<PrintTemplate>(OnPrintTemplateChanged);
        _handler.SubscribeChanges<Priority>(OnPriorityChanged);
        _handler.SubscribeChanges<Station>(OnStationChanged);
        _handler.SubscribeChanges<StationSummary>(OnStationSummaryChanged);
        _handler.SubscribeChanges<Threshold>(OnThresholdChanged);
        // The SystemSettings callback drops the changed number, because SystemSettingsChanged
        // takes no argument.
        _handler.SubscribeChanges<SystemSettings>(OnSystemSettingsChanged);

        _logger.LogDebug("Settings initialized.");
    }

    public virtual async Task LoadSettingsAsync(CancellationToken cancellationToken)
    {
        try
        {
            // A failed load skips OnLoaded and ValidateSettings, so IsLoaded stays false. The
            // finally block still releases the semaphore, so WaitForLoadAsync returns after a
            // failed load as well as after a successful one.
            await _handler.LoadSettingsAsync(cancellationToken);
            // Load events fire before validation, so Loaded subscribers run while the validation
            // status still reflects the previous state.
            OnLoaded();
            ValidateSettings();
        }
        finally
        {
            _loadingSemaphore.Release();
        }
    }

    public void MarkForRefresh(string settingType)
    {
        _handler.MarkForRefresh(settingType);
    }

    public async Task<RefreshSettingsResult> RefreshSettingsAsync(DateTimeOffset changedSince, bool settingChanged, CancellationToken cancellationToken)
    {
        // SettingsChanged and validation are triggered only when the handler reports at least one
        // changed type. The handler's result is returned either way.
        var result = await _handler.RefreshSettingsAsync(changedSince, settingChanged, cancellationToken);
        if (result.ChangedTypes.Count > 0)
        {
            NotifyChanged();
            ValidateSettings();
        }
        return result;
    }

    public void Terminate()
    {
        // Of the change subscriptions made in InitializeAsync, only the DeviceSettings one is
        // removed here. The task from TerminateAsync is not awaited.
        _handler.UnsubscribeChanges<DeviceSettings>(OnDeviceChanged);
        _handler.TerminateAsync();
    }

    public async Task WaitForLoadAsync(CancellationToken cancellationToken)
    {
        // Taking the single permit and handing it straight back lets every waiter pass in turn
        // once the load has released the gate. Later calls return immediately, because the count
        // is left at 1.
        await _loadingSemaphore.WaitAsync(cancellationToken);
        _loadingSemaphore.Release();
    }

    void NotifyChanged()
    {
        // The delegate is copied to a local before the null check so that a subscriber removed in
        // between cannot cause a null invoke. The copy is also what the background task calls.
        var settingsChanged = SettingsChanged;
        if (settingsChanged != null)
        {
            // Subscribers run on a thread-pool task that is not awaited, so RefreshSettingsAsync
            // does not wait for them. Their exceptions are logged instead of reaching the caller.
            _ = Task.Run(() =>
            {
                try
                {
                    settingsChanged?.Invoke();
                }
                catch (Exception e)
                {
                    _logger.LogAndReportError(e, "Unexpected exception reporting settings changed.");
                }
            });
        }
    }

    void OnButtonConfigChanged(SettingChange change)
    {
        // This and the other per-type callbacks run on whatever thread the handler uses to report
        // a change. They forward only the changed setting's number.
        ButtonConfigChanged?.Invoke(change.Number);
    }

    void OnCapacityChanged(SettingChange change)
    {
        CapacityChanged?.Invoke(change.Number);
    }

    void OnCapacityScheduleChanged(SettingChange change)
    {
        CapacityScheduleChanged?.Invoke(change.Number);
    }

    void OnDayPartChanged(SettingChange change)
    {
        DayPartChanged?.Invoke(change.Number);
    }

    void OnDestinationChanged(SettingChange change)
    {
        DestinationChanged?.Invoke(change.Number);
    }

    void OnIntegrationChanged(SettingChange change)
    {
        IntegrationChanged?.Invoke(change.Number);
    }

    void OnIPEndpointChanged(SettingChange change)
    {
        IPEndpointChanged?.Invoke(change.Number);
    }

    void OnKeyIngredientChanged(SettingChange change)
    {
        KeyIngredientChanged?.Invoke(change.Number);
    }

    void OnItemFormatChanged(SettingChange change)
    {
        ItemFormatChanged?.Invoke(change.Number);
    }

    void OnItemChanged(SettingChange change)
    {
        ItemChanged?.Invoke(change.Number);
    }

    void OnOrderingChannelChanged(SettingChange change)
    {
        OrderingChannelChanged?.Invoke(change.Number);
    }

    void OnDeviceChanged(SettingChange change)
    {
        DeviceChanged?.Invoke(change.Number);
    }

    void OnStationSummaryChanged(SettingChange change)
    {
        StationSummaryChanged?.Invoke(change.Number);
    }

    void OnGuestMessageChanged(SettingChange change)
    {
        GuestMessageChanged?.Invoke(change.Number);
    }

    void OnSystemSettingsChanged(SettingChange change)
    {
        SystemSettingsChanged?.Invoke();
    }

    /// <summary>
    /// The flag is set before either event fires, so handlers that check IsLoaded or
    /// IsSettingsLoaded already see true.
    /// </summary>
    void OnLoaded()
    {
        _isLoaded = true;
        DevicesLoaded?.Invoke();
        Loaded?.Invoke();
    }

    void OnPrintConfigChanged(SettingChange change)
    {
        PrintConfigChanged?.Invoke(change.Number);
    }

    void OnPrinterChanged(SettingChange change)
    {
        PrinterChanged?.Invoke(change.Number);
    }

    void OnPrinterProfileChanged(SettingChange change)
    {
        PrinterProfileChanged?.Invoke(change.Number);
    }

    void OnPrintTemplateChanged(SettingChange change)
    {
        PrintTemplateChanged?.Invoke(change.Number);
    }

    void OnPriorityChanged(SettingChange change)
    {
        PriorityChanged?.Invoke(change.Number);
    }

    void OnStationChanged(SettingChange change)
    {
        StationChanged?.Invoke(change.Number);
    }

    void OnThresholdChanged(SettingChange change)
    {
        ThresholdChanged?.Invoke(change.Number);
    }

    void ValidateSettings()
    {
        // The validator is resolved from the service provider on each call rather than injected
        // through the constructor. GetRequiredService throws if none is registered, and that
        // exception propagates out of LoadSettingsAsync or RefreshSettingsAsync.
        var settingsValidator = _serviceProvider.GetRequiredService<ISettingsValidator>();
        var status = settingsValidator.Validate();
        // The event fires only when the status differs from the last one published. Repeated
        // validations with the same result stay silent.
        if (status != _validationStatus)
        {
            _validationStatus = status;
            var validationStatusChanged = ValidationStatusChanged;
            if (validationStatusChanged != null)
            {
                // As with SettingsChanged, subscribers run on an unawaited background task, and
                // any exception they throw is logged. The status is captured per call, so each
                // task reports the status that triggered it.
                _ = Task.Run(() =>
                {
                    try
                    {
                        validationStatusChanged?.Invoke(status);
                    }
                    catch (Exception e)
                    {
                        _logger.LogAndReportError(e, "Unexpected exception reporting settings validation status changed.");
                    }
                });
            }
        }
    }
}
