namespace Dorroza.Settings.Server;

using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

using Dorroza.Messaging;
using Dorroza.PrinterConfiguration;

using Site = Dorroza.Settings.Site;

[GeneratedCode("System.Text.Json.SourceGeneration", "10.0.14.21808")]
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
[JsonSerializable(typeof(BuzzerSound))]
[JsonSerializable(typeof(PaperRemovalStandBy))]
[JsonSerializable(typeof(SelectBuzzer))]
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
[JsonSerializable(typeof(TextTrigger))]
[JsonSerializable(typeof(Site.Threshold))]
[JsonSerializable(typeof(Site.Workflow))]
[JsonSerializable(typeof(Site.WorkflowDuration))]
[JsonSerializable(typeof(Site.WorkflowTarget))]
[JsonSourceGenerationOptions(UseStringEnumConverter = true)]
internal partial class SerializationSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    private JsonTypeInfo<Site.WorkflowDuration> Create_WorkflowDuration(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<Site.WorkflowDuration>(options, out JsonTypeInfo<Site.WorkflowDuration> jsonTypeInfo))
        {
            JsonObjectInfoValues<Site.WorkflowDuration> objectInfo = new JsonObjectInfoValues<Site.WorkflowDuration>
            {
                ObjectCreator = () => new Site.WorkflowDuration(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = (_) => WorkflowDurationPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(Site.WorkflowDuration).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, binder: null, Array.Empty<Type>(), modifiers: null),
                SerializeHandler = WorkflowDurationSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<Site.WorkflowDuration>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    private static JsonPropertyInfo[] WorkflowDurationPropInit(JsonSerializerOptions options)
    {
        JsonPropertyInfo[] properties = new JsonPropertyInfo[2];

        var info0 = new JsonPropertyInfoValues<int>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Site.WorkflowDuration),
            Converter = null,
            Getter = (obj) => ((Site.WorkflowDuration)obj).Duration,
            Setter = (obj, value) => ((Site.WorkflowDuration)obj).Duration = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Duration",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(Site.WorkflowDuration).GetProperty("Duration", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(int), Array.Empty<Type>(), modifiers: null),
        };

        properties[0] = JsonMetadataServices.CreatePropertyInfo<int>(options, info0);

        var info1 = new JsonPropertyInfoValues<int>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Site.WorkflowDuration),
            Converter = null,
            Getter = static (obj) => ((Site.WorkflowDuration)obj).Step,
            Setter = static (obj, value) => ((Site.WorkflowDuration)obj).Step = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Step",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(Site.WorkflowDuration).GetProperty("Step", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(int), Array.Empty<Type>(), modifiers: null),
        };

        properties[1] = JsonMetadataServices.CreatePropertyInfo<int>(options, info1);

        return properties;
    }

    private void WorkflowDurationSerializeHandler(Utf8JsonWriter writer, Site.WorkflowDuration? value)
    {
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        writer.WriteNumber(PropName_Duration, value.Duration);
        writer.WriteNumber(PropName_Step, value.Step);
        writer.WriteEndObject();
    }

    public JsonTypeInfo<Site.WorkflowTarget> WorkflowTarget
    {
        get => _WorkflowTarget ??= (JsonTypeInfo<Site.WorkflowTarget>)Options.GetTypeInfo(typeof(Site.WorkflowTarget));
    }

    private JsonTypeInfo<Site.WorkflowTarget> Create_WorkflowTarget(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<Site.WorkflowTarget>(options, out JsonTypeInfo<Site.WorkflowTarget> jsonTypeInfo))
        {
            JsonConverter converter = ExpandConverter(typeof(Site.WorkflowTarget), new JsonStringEnumConverter<Site.WorkflowTarget>(), options, true);
            jsonTypeInfo = JsonMetadataServices.CreateValueInfo<Site.WorkflowTarget>(options, converter);
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    public JsonTypeInfo<StationType> StationType
    {
        get => _StationType ??= (JsonTypeInfo<StationType>)Options.GetTypeInfo(typeof(StationType));
    }

    private JsonTypeInfo<StationType> Create_StationType(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<StationType>(options, out JsonTypeInfo<StationType> jsonTypeInfo))
        {
            JsonConverter converter = ExpandConverter(typeof(StationType), new JsonStringEnumConverter<StationType>(), options, true);
            jsonTypeInfo = JsonMetadataServices.CreateValueInfo<StationType>(options, converter);
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    public JsonTypeInfo<SystemApplicationType> SystemApplicationType
    {
        get => _SystemApplicationType ??= (JsonTypeInfo<SystemApplicationType>)Options.GetTypeInfo(typeof(SystemApplicationType));
    }

    private JsonTypeInfo<SystemApplicationType> Create_SystemApplicationType(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<SystemApplicationType>(options, out JsonTypeInfo<SystemApplicationType> jsonTypeInfo))
        {
            JsonConverter converter = ExpandConverter(typeof(SystemApplicationType), new JsonStringEnumConverter<SystemApplicationType>(), options, true);
            jsonTypeInfo = JsonMetadataServices.CreateValueInfo<SystemApplicationType>(options, converter);
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    public JsonTypeInfo<SystemApplicationType?> NullableSystemApplicationType
    {
        get => _NullableSystemApplicationType ??= (JsonTypeInfo<SystemApplicationType?>)Options.GetTypeInfo(typeof(SystemApplicationType?));
    }

    private JsonTypeInfo<SystemApplicationType?> Create_NullableSystemApplicationType(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<SystemApplicationType?>(options, out JsonTypeInfo<SystemApplicationType?> jsonTypeInfo))
        {
            JsonConverter converter = JsonMetadataServices.GetNullableConverter<SystemApplicationType>(options);
            jsonTypeInfo = JsonMetadataServices.CreateValueInfo<SystemApplicationType?>(options, converter);
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    public JsonTypeInfo<List<Site.ItemDuration>> ListItemDuration
    {
        get => _ListItemDuration ??= (JsonTypeInfo<List<Site.ItemDuration>>)Options.GetTypeInfo(typeof(List<Site.ItemDuration>));
    }

    private JsonTypeInfo<List<Site.ItemDuration>> Create_ListItemDuration(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<List<Site.ItemDuration>>(options, out JsonTypeInfo<List<Site.ItemDuration>> jsonTypeInfo))
        {
            JsonCollectionInfoValues<List<Site.ItemDuration>> collectionInfo = new JsonCollectionInfoValues<List<Site.ItemDuration>>
            {
                ObjectCreator = () => new List<Site.ItemDuration>(),
                SerializeHandler = ListItemDurationSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateListInfo<List<Site.ItemDuration>, Site.ItemDuration>(options, collectionInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    private void ListItemDurationSerializeHandler(Utf8JsonWriter writer, List<Site.ItemDuration>? value)
    {
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartArray();

        for (int i = 0; i < value.Count; i++)
        {
            ItemDurationSerializeHandler(writer, value[i]);
        }

        writer.WriteEndArray();
    }

    public JsonTypeInfo<List<Site.KeyIngredientItem>> ListKeyIngredientItem
    {
        get => _ListKeyIngredientItem ??= (JsonTypeInfo<List<Site.KeyIngredientItem>>)Options.GetTypeInfo(typeof(List<Site.KeyIngredientItem>));
    }

    private JsonTypeInfo<List<Site.KeyIngredientItem>> Create_ListKeyIngredientItem(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<List<Site.KeyIngredientItem>>(options, out JsonTypeInfo<List<Site.KeyIngredientItem>> jsonTypeInfo))
        {
            JsonCollectionInfoValues<List<Site.KeyIngredientItem>> collectionInfo = new JsonCollectionInfoValues<List<Site.KeyIngredientItem>>
            {
                ObjectCreator = () => new List<Site.KeyIngredientItem>(),
                SerializeHandler = ListKeyIngredientItemSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateListInfo<List<Site.KeyIngredientItem>, Site.KeyIngredientItem>(options, collectionInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    private void ListKeyIngredientItemSerializeHandler(Utf8JsonWriter writer, List<Site.KeyIngredientItem>? value)
    {
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartArray();

        for (int i = 0; i < value.Count; i++)
        {
            KeyIngredientItemSerializeHandler(writer, value[i]);
        }

        writer.WriteEndArray();
    }

    public JsonTypeInfo<List<Site.Mapping>> ListMapping
    {
        get => _ListMapping ??= (JsonTypeInfo<List<Site.Mapping>>)Options.GetTypeInfo(typeof(List<Site.Mapping>));
    }

    private JsonTypeInfo<List<Site.Mapping>> Create_ListMapping(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<List<Site.Mapping>>(options, out JsonTypeInfo<List<Site.Mapping>> jsonTypeInfo))
        {
            JsonCollectionInfoValues<List<Site.Mapping>> collectionInfo = new JsonCollectionInfoValues<List<Site.Mapping>>
            {
                ObjectCreator = () => new List<Site.Mapping>(),
                SerializeHandler = ListMappingSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateListInfo<List<Site.Mapping>, Site.Mapping>(options, collectionInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    private void ListMappingSerializeHandler(Utf8JsonWriter writer, List<Site.Mapping>? value)
    {
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartArray();

        for (int i = 0; i < value.Count; i++)
        {
            MappingSerializeHandler(writer, value[i]);
        }

        writer.WriteEndArray();
    }

    public JsonTypeInfo<List<Site.ServiceItemTrigger>> ListServiceItemTrigger
    {
        get => _ListServiceItemTrigger ??= (JsonTypeInfo<List<Site.ServiceItemTrigger>>)Options.GetTypeInfo(typeof(List<Site.ServiceItemTrigger>));
    }

    private JsonTypeInfo<List<Site.ServiceItemTrigger>> Create_ListServiceItemTrigger(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<List<Site.ServiceItemTrigger>>(options, out JsonTypeInfo<List<Site.ServiceItemTrigger>> jsonTypeInfo))
        {
            JsonCollectionInfoValues<List<Site.ServiceItemTrigger>> collectionInfo = new JsonCollectionInfoValues<List<Site.ServiceItemTrigger>>
            {
                ObjectCreator = () => new List<Site.ServiceItemTrigger>(),
                SerializeHandler = ListServiceItemTriggerSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateListInfo<List<Site.ServiceItemTrigger>, Site.ServiceItemTrigger>(options, collectionInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    private void ListServiceItemTriggerSerializeHandler(Utf8JsonWriter writer, List<Site.ServiceItemTrigger>? value)
    {
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartArray();

        for (int i = 0; i < value.Count; i++)
        {
            ServiceItemTriggerSerializeHandler(writer, value[i]);
        }

        writer.WriteEndArray();
    }

    public JsonTypeInfo<List<Site.StationSummaryCounter>> ListStationSummaryCounter
    {
        get => _ListStationSummaryCounter ??= (JsonTypeInfo<List<Site.StationSummaryCounter>>)Options.GetTypeInfo(typeof(List<Site.StationSummaryCounter>));
    }

    private JsonTypeInfo<List<Site.StationSummaryCounter>> Create_ListStationSummaryCounter(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<List<Site.StationSummaryCounter>>(options, out JsonTypeInfo<List<Site.StationSummaryCounter>> jsonTypeInfo))
        {
            JsonCollectionInfoValues<List<Site.StationSummaryCounter>> collectionInfo = new JsonCollectionInfoValues<List<Site.StationSummaryCounter>>
            {
                ObjectCreator = () => new List<Site.StationSummaryCounter>(),
                SerializeHandler = ListStationSummaryCounterSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateListInfo<List<Site.StationSummaryCounter>, Site.StationSummaryCounter>(options, collectionInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    private void ListStationSummaryCounterSerializeHandler(Utf8JsonWriter writer, List<Site.StationSummaryCounter>? value)
    {
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartArray();

        for (int i = 0; i < value.Count; i++)
        {
            StationSummaryCounterSerializeHandler(writer, value[i]);
        }

        writer.WriteEndArray();
    }
}
