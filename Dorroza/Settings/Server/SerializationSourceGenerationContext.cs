/*
 * Declares a System.Text.Json source-generated serializer context for the settings request and
 * result types and the site settings types. Serialization metadata is built at compile time
 * instead of through reflection. The generator fills in the partial class, and callers pass this
 * context or its generated type info to JsonSerializer.
 */
using Dorroza.Settings.Site;
using System.Text.Json.Serialization;
using Type = System.Type;

namespace Dorroza.Settings.Server;

// The string enum option applies to every enum this context handles, so enum values are read and
// written as member names rather than numbers. Renaming an enum member therefore changes the JSON
// and stops older payloads from matching. Each listed type can be serialized directly as a root,
// and types reached through the properties of listed types also get generated metadata.
[JsonSourceGenerationOptions(UseStringEnumConverter = true)]
[JsonSerializable(typeof(SettingsRequest))]
[JsonSerializable(typeof(SettingsResult))]
[JsonSerializable(typeof(ButtonConfig))]
[JsonSerializable(typeof(Capacity))]
[JsonSerializable(typeof(CapacitySchedule))]
[JsonSerializable(typeof(DayPart))]
[JsonSerializable(typeof(Destination))]
[JsonSerializable(typeof(DestinationPrintTrigger))]
[JsonSerializable(typeof(DeviceSettings))]
[JsonSerializable(typeof(Integration))]
[JsonSerializable(typeof(ChannelLimitType))]
[JsonSerializable(typeof(IPEndpoint))]
[JsonSerializable(typeof(Item))]
[JsonSerializable(typeof(ItemDuration))]
[JsonSerializable(typeof(ItemGroup))]
[JsonSerializable(typeof(ItemFormat))]
[JsonSerializable(typeof(KeyIngredient))]
[JsonSerializable(typeof(KeyIngredientItem))]
[JsonSerializable(typeof(Mapping))]
[JsonSerializable(typeof(MappingProperty))]
[JsonSerializable(typeof(MappingValueType))]
[JsonSerializable(typeof(OrderingChannel))]
[JsonSerializable(typeof(Path))]
[JsonSerializable(typeof(PrinterProfile))]
[JsonSerializable(typeof(PrinterConfiguration.BuzzerSound))]
[JsonSerializable(typeof(PrinterConfiguration.PaperRemovalStandBy))]
[JsonSerializable(typeof(PrinterConfiguration.SelectBuzzer))]
[JsonSerializable(typeof(PrintConfig))]
[JsonSerializable(typeof(Printer))]
[JsonSerializable(typeof(PrinterType))]
[JsonSerializable(typeof(PrintTemplate))]
[JsonSerializable(typeof(Priority))]
[JsonSerializable(typeof(Reason))]
[JsonSerializable(typeof(ServiceItem))]
[JsonSerializable(typeof(ServiceItemTrigger))]
[JsonSerializable(typeof(Station))]
[JsonSerializable(typeof(StationType))]
[JsonSerializable(typeof(StationSummary))]
[JsonSerializable(typeof(StationSummaryCounter))]
[JsonSerializable(typeof(Step))]
[JsonSerializable(typeof(StepDestinationStation))]
[JsonSerializable(typeof(StepDistributionType))]
[JsonSerializable(typeof(StepPrintTrigger))]
[JsonSerializable(typeof(SystemSettings))]
[JsonSerializable(typeof(GuestMessage))]
[JsonSerializable(typeof(Messaging.TextTrigger))]
[JsonSerializable(typeof(Threshold))]
[JsonSerializable(typeof(Workflow))]
[JsonSerializable(typeof(WorkflowDuration))]
[JsonSerializable(typeof(WorkflowTarget))]
partial class SerializationSourceGenerationContext : JsonSerializerContext
{
}
