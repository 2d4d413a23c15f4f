/*
 * Defines the public settings service, an internal extension of it and a validator. Consumers read
 * typed settings by number, most of them with an includeInactive flag that defaults to false, or
 * as whole lists. They can subscribe to parameterless events for loading and broad changes, to
 * int-carrying events per setting kind, and to one event carrying the validation status. Lifecycle
 * members cover initializing, loading, waiting for the load, marking a type for refresh,
 * refreshing changes since a time, and terminating. The internal interface adds serving settings
 * to a numbered peer.
 */
using Dorroza.Device;
using Dorroza.Settings.Aggregators;
using Dorroza.Settings.Handlers;
using Dorroza.Settings.Peering;
using Dorroza.Settings.Refresh;
using Dorroza.Settings.Server;
using Dorroza.Settings.Site;
using Path = Dorroza.Settings.Site.Path;
using Microsoft.Extensions.DependencyInjection;
using System.Collections.Concurrent;

namespace Dorroza.Settings;

public interface ISettingsService
{
    bool IsLoaded { get; }
    event Action Loaded;
    event Action SettingsChanged;
    event Action SystemSettingsChanged;
    /// <summary>
    /// Each per-kind event passes an int, the same type the matching single getter takes as its
    /// number.
    /// </summary>
    event Action<int> ButtonConfigChanged;
    event Action<int> CapacityChanged;
    event Action<int> CapacityScheduleChanged;
    event Action<int> DayPartChanged;
    event Action<int> DestinationChanged;
    event Action<int> DeviceChanged;
    event Action<int> GuestMessageChanged;
    event Action<int> IPEndpointChanged;
    event Action<int> ItemChanged;
    event Action<int> ItemFormatChanged;
    event Action<int> IntegrationChanged;
    event Action<int> KeyIngredientChanged;
    event Action<int> OrderingChannelChanged;
    event Action<int> PrintConfigChanged;
    event Action<int> PrintTemplateChanged;
    event Action<int> PrinterChanged;
    event Action<int> PrinterProfileChanged;
    event Action<int> PriorityChanged;
    event Action<int> StationChanged;
    event Action<int> StationSummaryChanged;
    event Action<int> ThresholdChanged;
    /// <summary>
    /// Carries one of the SettingsValidationStatus values that ISettingsValidator.Validate returns.
    /// </summary>
    event Action<SettingsValidationStatus> ValidationStatusChanged;

    /// <summary>
    /// Single lookups take a setting number and an optional includeInactive flag, false unless
    /// given; list getters take no flag.
    /// </summary>
    ButtonConfig GetButtonConfig(int buttonConfig, bool includeInactive = false);
    IReadOnlyList<ButtonConfig> GetButtonConfigs();
    Capacity GetCapacity(int capacity, bool includeInactive = false);
    /// <summary>
    /// Both the argument and the result are nullable ints, so a null capacity number can be passed
    /// in and null can come back.
    /// </summary>
    int? GetCapacityValue(int? capacity);
    CapacitySchedule GetCapacitySchedule(int capacitySchedule, bool includeInactive = false);
    IReadOnlyList<CapacitySchedule> GetCapacitySchedules();
    DayPart GetDayPart(int dayPart, bool includeInactive = false);
    IReadOnlyList<DayPart> GetDayParts();
    Destination GetDestination(int destination, bool includeInactive = false);
    IReadOnlyList<Destination> GetDestinations();
    DeviceSettings GetDevice(int device, bool includeInactive = false);
    IReadOnlyList<DeviceSettings> GetDevices();
    GuestMessage GetGuestMessage(int number, bool includeInactive = false);
    IReadOnlyList<GuestMessage> GetGuestMessages();
    Integration GetIntegration(int integration, bool includeInactive = false);
    /// <summary>
    /// Looks up an integration by a Guid application rather than by number, still with the
    /// includeInactive flag.
    /// </summary>
    Integration GetIntegrationByApplication(Guid application, bool includeInactive = false);
    IReadOnlyList<Integration> GetIntegrations();
    IPEndpoint GetIPEndpoint(int number, bool includeInactive = false);
    /// <summary>
    /// Some kinds, such as ItemGroup, IPEndpoint, Path, PrintTemplate, StationSummary and
    /// Threshold, have only a single getter and no list getter here.
    /// </summary>
    ItemGroup GetItemGroup(int number, bool includeInactive = false);
    ItemFormat GetItemFormat(int number, bool includeInactive = false);
    IReadOnlyList<ItemFormat> GetItemFormats();
    Item GetItem(int number, bool includeInactive = false);
    IReadOnlyList<Item> GetItems();
    KeyIngredient GetKeyIngredient(int number, bool includeInactive = false);
    IReadOnlyList<KeyIngredient> GetKeyIngredients();
    OrderingChannel GetOrderingChannel(int orderingChannel, bool includeInactive = false);
    IReadOnlyList<OrderingChannel> GetOrderingChannels();
    /// <summary>
    /// Path here is the Dorroza.Settings.Site type brought in by the using alias, not
    /// System.IO.Path.
    /// </summary>
    Path GetPath(int number, bool includeInactive = false);
    PrintConfig GetPrintConfig(int printConfig, bool includeInactive = false);
    IReadOnlyList<PrintConfig> GetPrintConfigs();
    PrintTemplate GetPrintTemplate(int number, bool includeInactive = false);
    Printer GetPrinter(int number, bool includeInactive = false);
    IReadOnlyList<Printer> GetPrinters();
    /// <summary>
    /// Overload taking a device number.
    /// </summary>
    IReadOnlyList<Printer> GetPrinters(int device);
    PrinterProfile GetPrinterProfile(int number, bool includeInactive = false);
    IReadOnlyList<PrinterProfile> GetPrinterProfiles(); 
    Priority GetPriority(int number, bool includeInactive = false);
    IReadOnlyList<Priority> GetPriorities();
    Reason GetReason(int number, bool includeInactive = false);
    IReadOnlyList<Reason> GetReasons();
    ServiceItem GetServiceItem(int number, bool includeInactive = false);
    IReadOnlyList<ServiceItem> GetServiceItems();
    Station GetStation(int number, bool includeInactive = false);
    IReadOnlyList<Station> GetStations();
    StationSummary GetStationSummary(int number, bool includeInactive = false);
    Step GetStep(int number, bool includeInactive = false);
    IReadOnlyList<Step> GetSteps();
    /// <summary>
    /// Returns one SystemSettings with no number, matching the parameterless SystemSettingsChanged
    /// event.
    /// </summary>
    SystemSettings GetSystemSettings();
    Threshold GetThreshold(int number, bool includeInactive = false);
    Workflow GetWorkflow(int number, bool includeInactive = false);
    IReadOnlyList<Workflow> GetWorkflows();

    /// <summary>
    /// Three async lifecycle calls, each cancellable; WaitForLoadAsync sits beside IsLoaded and the
    /// Loaded event as a way to await loading.
    /// </summary>
    Task InitializeAsync(CancellationToken cancellationToken);
    Task WaitForLoadAsync(CancellationToken cancellationToken);
    Task LoadSettingsAsync(CancellationToken cancellationToken);

    /// <summary>
    /// A setting type is named by a string here; the handler dictionaries passed to the updater
    /// factory are also keyed by string.
    /// </summary>
    void MarkForRefresh(string settingType);
    /// <summary>
    /// Takes a changedSince time and a settingChanged flag, and returns the same
    /// RefreshSettingsResult type that ISettingsUpdater.UpdateAsync produces.
    /// </summary>
    Task<RefreshSettingsResult> RefreshSettingsAsync(DateTimeOffset changedSince, bool settingChanged, CancellationToken cancellationToken);

    /// <summary>
    /// Synchronous, unlike the other lifecycle calls.
    /// </summary>
    void Terminate();
}

/// <summary>
/// Adds answering a SettingsRequest on behalf of a numbered peer, using the same request and result
/// types as the peering client.
/// </summary>
internal interface ISettingsServiceInternal : ISettingsService
{
    Task<SettingsResult> GetSettingsAsync(SettingsRequest request, int peer);
}

/// <summary>
/// Produces one SettingsValidationStatus, the value type carried by ValidationStatusChanged.
/// </summary>
internal interface ISettingsValidator
{
    SettingsValidationStatus Validate();
}
