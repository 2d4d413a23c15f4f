/*
 * Provides System.Text.Json with serialization metadata generated at compile time for the settings
 * request and result messages and the configuration types they carry, so they can be serialized
 * without reflection. The class body is empty because the source generator writes the other part
 * of this partial class from the attributes. Callers pass this context, or one of its generated
 * type-info properties, to JsonSerializer.
 */
using System.Text.Json.Serialization;
using Dorroza.PrinterConfiguration;
using Dorroza.Messaging;
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Server;

// With UseStringEnumConverter set, enums are written and read by member name instead of by number,
// so renaming an enum member changes the JSON. Each JsonSerializable attribute below makes the
// generator emit metadata for that type, so a new top-level type needs its own entry here.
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
[JsonSerializable(typeof(BuzzerSound))]
[JsonSerializable(typeof(PaperRemovalStandBy))]
[JsonSerializable(typeof(SelectBuzzer))]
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
[JsonSerializable(typeof(TextTrigger))]
[JsonSerializable(typeof(Threshold))]
[JsonSerializable(typeof(Workflow))]
[JsonSerializable(typeof(WorkflowDuration))]
[JsonSerializable(typeof(WorkflowTarget))]
internal partial class SerializationSourceGenerationContext : JsonSerializerContext
{
}
