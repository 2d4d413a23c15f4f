/*
 * String constants for setting type names; each one equals a key in SettingResultConverter's
 * table, so lookups with these constants find a record class. The keys are case-sensitive, and
 * StationSummary has its own entry.
 */
namespace Dorroza.Settings.Site;

public static class SettingType
{
    public const string ButtonConfig = "ButtonConfig";
    public const string Capacity = "Capacity";
    public const string CapacitySchedule = "CapacitySchedule";
    public const string DayPart = "DayPart";
    public const string Destination = "Destination";
    /// <summary>
    /// Selects DeviceSettings records in the converter.
    /// </summary>
    public const string Device = "Device";
    public const string GuestMessage = "GuestMessage";
    public const string Integration = "Integration";
    public const string IPEndpoint = "IPEndpoint";
    public const string Item = "Item";
    public const string ItemFormat = "ItemFormat";
    public const string ItemGroup = "ItemGroup";
    public const string KeyIngredient = "KeyIngredient";
    public const string PrintConfig = "PrintConfig";
    public const string PrintTemplate = "PrintTemplate";
    public const string StationSummary = "StationSummary";
    public const string OrderingChannel = "OrderingChannel";
    public const string Path = "Path";
    public const string PrinterProfile = "PrinterProfile";
    public const string Printer = "Printer";
    public const string Priority = "Priority";
    public const string Reason = "Reason";
    public const string ServiceItem = "ServiceItem";
    public const string Station = "Station";
    public const string Step = "Step";
    /// <summary>
    /// Selects SystemSettings records in the converter.
    /// </summary>
    public const string System = "System";
    public const string Threshold = "Threshold";
    public const string Workflow = "Workflow";
}
