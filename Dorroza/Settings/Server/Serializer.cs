/*
 * Declares a System.Text.Json source-generation context whose attributes name the settings request
 * and result types plus the nested site, printer and messaging types they use. At compile time the
 * generator emits serialization metadata for each listed type, so serializers can take this
 * context's type info in place of runtime reflection. Serializing or reading a type through the
 * context works only if the generator produced metadata for it, by listing or by reaching it from
 * a listed type. A new settings type is therefore best listed here, so the context exposes its own
 * type info and no lookup fails at run time.
 */
using System.Text.Json.Serialization;

namespace Dorroza.Settings.Server;

// With UseStringEnumConverter set, every enum handled by this context is written and read by
// member name rather than numeric value. Renaming an enum member therefore changes the JSON and
// breaks reading of stored or sent settings that use the old name, while reordering members does
// not.
[JsonSourceGenerationOptions(UseStringEnumConverter = true)]
[JsonSerializable(typeof(Site.SettingsRequest))]
[JsonSerializable(typeof(Site.SettingsResult))]
[JsonSerializable(typeof(Site.ButtonConfig))]
[JsonSerializable(typeof(Site.Capacity))]
[JsonSerializable(typeof(Site.CapacitySchedule))]
[JsonSerializable(typeof(Site.DayPart))]
[JsonSerializable(typeof(Site.Destination))]
[JsonSerializable(typeof(Site.DestinationPrintTrigger))]
[JsonSerializable(typeof(Site.DeviceSettings))]
[JsonSerializable(typeof(Site.Integration))]
[JsonSerializable(typeof(Site.ChannelLimitType))]
[JsonSerializable(typeof(Site.IPEndpoint))]
[JsonSerializable(typeof(Site.Item))]
[JsonSerializable(typeof(Site.ItemDuration))]
[JsonSerializable(typeof(Site.ItemGroup))]
[JsonSerializable(typeof(Site.ItemFormat))]
[JsonSerializable(typeof(Site.KeyIngredient))]
[JsonSerializable(typeof(Site.KeyIngredientItem))]
[JsonSerializable(typeof(Site.Mapping))]
[JsonSerializable(typeof(Site.MappingProperty))]
[JsonSerializable(typeof(Site.MappingValueType))]
[JsonSerializable(typeof(Site.OrderingChannel))]
[JsonSerializable(typeof(Site.Path))]
[JsonSerializable(typeof(Site.PrinterProfile))]
[JsonSerializable(typeof(PrinterConfiguration.BuzzerSound))]
[JsonSerializable(typeof(PrinterConfiguration.PaperRemovalStandBy))]
[JsonSerializable(typeof(PrinterConfiguration.SelectBuzzer))]
[JsonSerializable(typeof(Site.PrintConfig))]
[JsonSerializable(typeof(Site.Printer))]
[JsonSerializable(typeof(Site.PrinterType))]
[JsonSerializable(typeof(Site.PrintTemplate))]
[JsonSerializable(typeof(Site.Priority))]
[JsonSerializable(typeof(Site.Reason))]
[JsonSerializable(typeof(Site.ServiceItem))]
[JsonSerializable(typeof(Site.ServiceItemTrigger))]
[JsonSerializable(typeof(Site.Station))]
[JsonSerializable(typeof(StationType))]
[JsonSerializable(typeof(Site.StationSummary))]
[JsonSerializable(typeof(Site.StationSummaryCounter))]
[JsonSerializable(typeof(Site.Step))]
[JsonSerializable(typeof(Site.StepDestinationStation))]
[JsonSerializable(typeof(Site.StepDistributionType))]
[JsonSerializable(typeof(Site.StepPrintTrigger))]
[JsonSerializable(typeof(Site.SystemSettings))]
[JsonSerializable(typeof(Site.GuestMessage))]
[JsonSerializable(typeof(Messaging.TextTrigger))]
[JsonSerializable(typeof(Site.Threshold))]
[JsonSerializable(typeof(Site.Workflow))]
[JsonSerializable(typeof(Site.WorkflowDuration))]
[JsonSerializable(typeof(Site.WorkflowTarget))]
internal partial class
    SettingsSerializationSourceGenerationContext
	: JsonSerializerContext;
