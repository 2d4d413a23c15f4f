/*
 * Supplies compile-time System.Text.Json metadata for the settings request and result and the
 * configuration types listed on the class, so they can be serialized without runtime reflection.
 * The source generator reads these attributes and writes the rest of this partial class, including
 * a static Default instance that callers pass to JsonSerializer. Types reachable from a listed
 * type's properties are picked up by the generator as well.
 */
namespace Dorroza.Settings.Server;

using Dorroza.Messaging;
using Dorroza.PrinterConfiguration;
using Dorroza.Settings.Site;
using System.Text.Json.Serialization;

// UseStringEnumConverter makes every enum in this context read and write as its name instead of
// its number. A type with no metadata here cannot go through this context and fails at the call.
// The class must stay partial so the generated half can attach.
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
