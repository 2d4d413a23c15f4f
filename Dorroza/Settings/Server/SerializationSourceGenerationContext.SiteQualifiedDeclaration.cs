/*
 * Declares a System.Text.Json source-generation context, so the JSON metadata for the site
 * settings request, result and their related types is built at compile time instead of by
 * reflection at run time. The class is partial and empty here because the source generator writes
 * its other part, adding a typed metadata property for each listed type. Callers pass this
 * context, or one of its generated type-info properties, to JsonSerializer calls. A type reached
 * through the properties of a listed type also gets generated metadata, so the list covers the
 * roots and the types named outright.
 */
using System.Text.Json.Serialization;
using Dorroza.PrinterConfiguration;

namespace Dorroza.Settings.Server;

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
[JsonSerializable(typeof(Dorroza.Settings.Site.Printer))]
[JsonSerializable(typeof(Dorroza.Settings.Site.PrinterProfile))]
[JsonSerializable(typeof(BuzzerSound))]
[JsonSerializable(typeof(PaperRemovalStandBy))]
[JsonSerializable(typeof(SelectBuzzer))]
[JsonSerializable(typeof(Dorroza.Settings.Site.PrintConfig))]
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
internal partial class SerializationSourceGenerationContext : JsonSerializerContext { }
