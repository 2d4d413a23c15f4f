/*
 * Declares a System.Text.Json source-generation context for the settings request and result types
 * and the site and printer configuration types they carry. The JSON source generator completes the
 * empty partial class at build time with serialization metadata for each listed type. Callers pass
 * that metadata to JsonSerializer instead of relying on runtime reflection. Nullable annotations
 * are turned off for the whole file.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Dorroza.PrinterConfiguration;
using Dorroza.Settings.Site;

#nullable disable annotations

namespace Dorroza.Settings.Server
{
    // Each attribute names one type as a serialization root, so the type can be passed to the
    // serializer directly through this context. TextTrigger and Workflow are written with their
    // full namespaces so the attribute binds to those exact types. UseStringEnumConverter makes
    // enum values such as PrinterType or Priority read and write as their member names rather than
    // as numbers. Changing an enum member's name therefore changes the JSON it produces and
    // accepts.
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
    [JsonSerializable(typeof(Dorroza.Messaging.TextTrigger))]
    [JsonSerializable(typeof(Threshold))]
    [JsonSerializable(typeof(Dorroza.Settings.Site.Workflow))]
    [JsonSerializable(typeof(WorkflowDuration))]
    [JsonSerializable(typeof(WorkflowTarget))]
    [JsonSourceGenerationOptions(UseStringEnumConverter = true)]
    internal partial class SerializationSourceGenerationContext : JsonSerializerContext
    {
    }
}
