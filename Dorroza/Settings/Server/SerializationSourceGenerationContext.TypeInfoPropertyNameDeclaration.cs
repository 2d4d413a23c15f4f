/*
 * Declares a System.Text.Json source-generated serializer context for the settings request and
 * result types, alongside site, printer, proxy and messaging types, so serialization metadata for
 * each listed type is built at compile time instead of by runtime reflection. The class is partial
 * with no body: the source generator supplies the rest, including a static Default instance and
 * one JsonTypeInfo property per listed type to pass to JsonSerializer calls.
 */
using Dorroza.Messaging;
using Dorroza.Proxy;
using Dorroza.PrinterConfiguration;
using Dorroza.Server;
using Dorroza.Settings.Site;
using System.Text.Json.Serialization;

namespace Dorroza.Settings.Server;

// UseStringEnumConverter makes enums in these graphs read and write as their member names instead
// of numbers. TypeInfoPropertyName, set for PrintConfig and StepPrintTrigger, fixes the generated
// property's name explicitly, so that info is reached as Default.PrintConfig. Path is written
// fully qualified so the Site type is the one registered.
[JsonSourceGenerationOptions(
    UseStringEnumConverter = true)]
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
[JsonSerializable(typeof(PrintConfig), TypeInfoPropertyName = "PrintConfig")]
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
[JsonSerializable(typeof(StepPrintTrigger), TypeInfoPropertyName = "StepPrintTrigger")]
[JsonSerializable(typeof(SystemSettings))]
[JsonSerializable(typeof(GuestMessage))]
[JsonSerializable(typeof(TextTrigger))]
[JsonSerializable(typeof(Threshold))]
[JsonSerializable(typeof(Workflow))]
[JsonSerializable(typeof(WorkflowDuration))]
[JsonSerializable(typeof(WorkflowTarget))]
partial class SerializationSourceGenerationContext : JsonSerializerContext;
