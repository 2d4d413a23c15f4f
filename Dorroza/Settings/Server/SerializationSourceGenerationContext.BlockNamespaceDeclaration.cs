/*
 * Declares a System.Text.Json source-generated serializer context that covers the settings request
 * and result messages together with the site, printer and workflow configuration types they carry.
 * The generator fills in the rest of this partial class at compile time with typed metadata for
 * each listed type. Callers pass the context or its typed properties to JsonSerializer instead of
 * relying on reflection.
 */
using Dorroza.Messaging;
using Dorroza.PrinterConfiguration;
using Dorroza.Settings.Site;
using System.Text.Json.Serialization;

namespace Dorroza.Settings.Server
{
    // Because UseStringEnumConverter is true, enums such as PrinterType or Priority are written
    // and read as names rather than numbers, so changing this option alters the JSON format. Each
    // JsonSerializable entry makes the generator emit metadata for that type. Serializing a type
    // through this context that the generator has no metadata for fails at runtime.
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
    partial class SerializationSourceGenerationContext : JsonSerializerContext
    {
    }
}
