/*
 * Declares a System.Text.Json source-generated serializer context for the settings request and
 * result messages and the site, printer and messaging types they can carry. The generator writes
 * serialization metadata for each listed type at build time, so JsonSerializer calls that use this
 * context need no reflection for these types.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Dorroza.Messaging;
using Dorroza.PrinterConfiguration;
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Server;

// UseStringEnumConverter makes any enum reached through these types read and write as its member
// name instead of its number, so renaming an enum member changes the JSON text and breaks reading
// data stored under the old name. A type that is neither listed here nor reachable from a listed
// type gets no generated metadata. The class body stays empty because the generator fills in the
// partial class.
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
[JsonSerializable(typeof(Dorroza.Settings.Site.Path))]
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
internal partial class SerializationSourceGenerationContext : JsonSerializerContext;
