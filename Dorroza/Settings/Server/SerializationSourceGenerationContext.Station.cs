/*
 * Supplies the metadata System.Text.Json uses to read and write Dorroza.Settings.Site.Station
 * objects through SerializationSourceGenerationContext. The Station property builds that metadata
 * on first access by calling Create_Station with the context's Options, then keeps it in the
 * property's backing field. Create_Station first uses any converter for Station that was
 * registered at run time. Otherwise it describes how to construct a Station, gets the property
 * metadata from StationPropInit and writes objects with StationSerializeHandler. On both paths it
 * records this context as the resolver that produced the result.
 */
using Dorroza.Settings.Site;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace Dorroza.Settings.Server
{
    // UseStringEnumConverter applies to every type listed here, so enum-typed values are read and
    // written as names rather than numbers. Each JsonSerializable entry registers one type that
    // this context provides metadata for.
    [global::System.CodeDom.Compiler.GeneratedCode("System.Text.Json.SourceGeneration", "10.0.14.21808")]
    [global::System.Text.Json.Serialization.JsonSourceGenerationOptionsAttribute(UseStringEnumConverter = true)]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.SettingsRequest))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.SettingsResult))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.ButtonConfig))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.Capacity))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.CapacitySchedule))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.DayPart))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.Destination))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.DestinationPrintTrigger))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.DeviceSettings))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.Integration))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.ChannelLimitType))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.IPEndpoint))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.Item))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.ItemDuration))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.ItemGroup))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.ItemFormat))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.KeyIngredient))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.KeyIngredientItem))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.Mapping))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.MappingProperty))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.MappingValueType))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.OrderingChannel))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.Path))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.PrinterProfile))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.PrinterConfiguration.BuzzerSound))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.PrinterConfiguration.PaperRemovalStandBy))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.PrinterConfiguration.SelectBuzzer))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.PrintConfig))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.Printer))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.PrinterType))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.PrintTemplate))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.Priority))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.Reason))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.ServiceItem))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.ServiceItemTrigger))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.Station))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.StationType))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.StationSummary))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.StationSummaryCounter))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.Step))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.StepDestinationStation))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.StepDistributionType))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.StepPrintTrigger))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.SystemSettings))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.GuestMessage))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Messaging.TextTrigger))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.Threshold))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.Workflow))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.WorkflowDuration))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Dorroza.Settings.Site.WorkflowTarget))]
    internal partial class SerializationSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
// The field keyword refers to this property's own backing field. The ??= operator builds the
// metadata only while that field is null, so later accesses return the cached instance instead of
// building it again.
public JsonTypeInfo<global::Dorroza.Settings.Site.Station> Station { get => field ??= Create_Station(Options); }
    private JsonTypeInfo<global::Dorroza.Settings.Site.Station> Create_Station(JsonSerializerOptions options)
    {
        // TryGetTypeInfoForRuntimeCustomConverter returns true when options carries a converter
        // for Station that was added at run time. In that case the converter's metadata is used as
        // is, and none of the object metadata below is built.
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Settings.Site.Station>(options, out JsonTypeInfo<global::Dorroza.Settings.Site.Station> jsonTypeInfo))
        {
            // This block runs only when no runtime converter applies. It describes how to create,
            // populate and write a Station without looking up its members by reflection.
            JsonObjectInfoValues<global::Dorroza.Settings.Site.Station> objectInfo = new JsonObjectInfoValues<global::Dorroza.Settings.Site.Station>
            {
                // A Station is created with its parameterless constructor, so deserialization
                // assigns properties after construction. For that reason the parameterized creator
                // and the constructor parameter metadata are set to null.
                ObjectCreator = static () => new global::Dorroza.Settings.Site.Station(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => StationPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Station).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, [], null),
                SerializeHandler = StationSerializeHandler
            };

            // Combines objectInfo with options to produce the JsonTypeInfo for Station.
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            // A null value sets no number-handling override for the type, so the NumberHandling
            // setting in options applies to Station's numeric members.
            jsonTypeInfo.NumberHandling = null;
        }

        // This is assigned after both branches, so the returned metadata names this context as its
        // source even when it came from a runtime custom converter.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
    }
}
