/*
 * Declares a compile-time JSON serializer context for System.Text.Json, covering the site settings
 * request and result, the settings types around them, and a few printer and messaging types. The
 * class is partial and derives from JsonSerializerContext, so the source generator fills in
 * serialization metadata for each type listed in the attributes. Callers within the assembly can
 * pass this context or its generated type-info properties to JsonSerializer, which then uses that
 * metadata instead of reflecting over the types at runtime.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorroza.Settings.Server;

// With UseStringEnumConverter set, enum values are written as their member names rather than
// numbers, and they are read back from names. Turning it off would change the JSON format that
// existing stored or exchanged settings rely on. A type that is reached through serialization but
// not listed here gets no generated metadata. Requesting that metadata from this context then
// returns nothing, so any new settings type needs its own JsonSerializable entry.
[JsonSourceGenerationOptions(UseStringEnumConverter = true)]
[JsonSerializable(typeof(Dorroza.Settings.Site.SettingsRequest))]
[JsonSerializable(typeof(Dorroza.Settings.Site.SettingsResult))]
[JsonSerializable(typeof(Dorroza.Settings.Site.ButtonConfig))]
[JsonSerializable(typeof(Dorroza.Settings.Site.Capacity))]
[JsonSerializable(typeof(Dorroza.Settings.Site.CapacitySchedule))]
[JsonSerializable(typeof(Dorroza.Settings.Site.DayPart))]
[JsonSerializable(typeof(Dorroza.Settings.Site.Destination))]
[JsonSerializable(typeof(Dorroza.Settings.Site.DestinationPrintTrigger))]
[JsonSerializable(typeof(Dorroza.Settings.Site.DeviceSettings))]
[JsonSerializable(typeof(Dorroza.Settings.Site.Integration))]
[JsonSerializable(typeof(Dorroza.Settings.Site.ChannelLimitType))]
[JsonSerializable(typeof(Dorroza.Settings.Site.IPEndpoint))]
[JsonSerializable(typeof(Dorroza.Settings.Site.Item))]
[JsonSerializable(typeof(Dorroza.Settings.Site.ItemDuration))]
[JsonSerializable(typeof(Dorroza.Settings.Site.ItemGroup))]
[JsonSerializable(typeof(Dorroza.Settings.Site.ItemFormat))]
[JsonSerializable(typeof(Dorroza.Settings.Site.KeyIngredient))]
[JsonSerializable(typeof(Dorroza.Settings.Site.KeyIngredientItem))]
[JsonSerializable(typeof(Dorroza.Settings.Site.Mapping))]
[JsonSerializable(typeof(Dorroza.Settings.Site.MappingProperty))]
[JsonSerializable(typeof(Dorroza.Settings.Site.MappingValueType))]
[JsonSerializable(typeof(Dorroza.Settings.Site.OrderingChannel))]
[JsonSerializable(typeof(Dorroza.Settings.Site.Path))]
[JsonSerializable(typeof(Dorroza.Settings.Site.PrinterProfile))]
[JsonSerializable(typeof(Dorroza.PrinterConfiguration.BuzzerSound))]
[JsonSerializable(typeof(Dorroza.PrinterConfiguration.PaperRemovalStandBy))]
[JsonSerializable(typeof(Dorroza.PrinterConfiguration.SelectBuzzer))]
[JsonSerializable(typeof(Dorroza.Settings.Site.PrintConfig))]
[JsonSerializable(typeof(Dorroza.Settings.Site.Printer))]
[JsonSerializable(typeof(Dorroza.Settings.Site.PrinterType))]
[JsonSerializable(typeof(Dorroza.Settings.Site.PrintTemplate))]
[JsonSerializable(typeof(Dorroza.Settings.Site.Priority))]
[JsonSerializable(typeof(Dorroza.Settings.Site.Reason))]
[JsonSerializable(typeof(Dorroza.Settings.Site.ServiceItem))]
[JsonSerializable(typeof(Dorroza.Settings.Site.ServiceItemTrigger))]
[JsonSerializable(typeof(Dorroza.Settings.Site.Station))]
[JsonSerializable(typeof(StationType))]
[JsonSerializable(typeof(Dorroza.Settings.Site.StationSummary))]
[JsonSerializable(typeof(Dorroza.Settings.Site.StationSummaryCounter))]
[JsonSerializable(typeof(Dorroza.Settings.Site.Step))]
[JsonSerializable(typeof(Dorroza.Settings.Site.StepDestinationStation))]
[JsonSerializable(typeof(Dorroza.Settings.Site.StepDistributionType))]
[JsonSerializable(typeof(Dorroza.Settings.Site.StepPrintTrigger))]
[JsonSerializable(typeof(Dorroza.Settings.Site.SystemSettings))]
[JsonSerializable(typeof(Dorroza.Settings.Site.GuestMessage))]
[JsonSerializable(typeof(Dorroza.Messaging.TextTrigger))]
[JsonSerializable(typeof(Dorroza.Settings.Site.Threshold))]
[JsonSerializable(typeof(Dorroza.Settings.Site.Workflow))]
[JsonSerializable(typeof(Dorroza.Settings.Site.WorkflowDuration))]
[JsonSerializable(typeof(Dorroza.Settings.Site.WorkflowTarget))]
internal partial class SerializationSourceGenerationContext : JsonSerializerContext
{
}
