/*
 * Writes order-related types as JSON through a System.Text.Json serializer context, pairing lazily
 * cached type metadata with direct writers for each type. Each JsonTypeInfo property fetches its
 * metadata once through Options.GetTypeInfo and keeps it in a backing field. Each Create_ method
 * builds that metadata unless a runtime custom converter is registered, and tags the result with
 * this context. Serialize handlers write straight to a Utf8JsonWriter and call one another for
 * nested values: NewOrder hands its items, extended data and automation block to list, dictionary
 * and object handlers, and list handlers call a per-element handler in a loop. Every handler shown
 * here writes a JSON null for a null value instead of omitting it.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Dorroza.State.AdvanceOrders.Site;
using Dorroza.State.Services;

namespace Dorroza.Ordering;

internal partial class SerializationSourceGenerationContext : JsonSerializerContext
{
    #region Top-level support for NewOrder

    /// <summary>
    /// Writes a NewOrder as one JSON object with its properties in the fixed order below. Strings
    /// go through WriteString, which writes JSON null for a null string. Non-nullable booleans are
    /// written directly. Nullable Guid, int and DateTimeOffset values go through
    /// JsonSerializer.Serialize with their cached metadata, so an empty value becomes null rather
    /// than a default.
    /// </summary>
    private void NewOrderSerializeHandler(Utf8JsonWriter writer, NewOrder? value)
    {
        // The null check comes before WriteStartObject, so no early return can leave an object
        // open.
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();

        // The property name must be written before Serialize, because Serialize writes only a bare
        // value at the writer's current position.
        writer.WritePropertyName(PropName_Application);
        JsonSerializer.Serialize(writer, value.Application, NullableGuid);
        writer.WriteBoolean(PropName_WasAdvanceOrder, value.WasAdvanceOrder);
        writer.WriteString(PropName_ChannelName, value.ChannelName);
        writer.WritePropertyName(PropName_ChannelNumber);
        JsonSerializer.Serialize(writer, value.ChannelNumber, NullableInt32);
        writer.WriteString(PropName_DestinationName, value.DestinationName);
        writer.WritePropertyName(PropName_DestinationNumber);
        JsonSerializer.Serialize(writer, value.DestinationNumber, NullableInt32);
        writer.WriteString(PropName_Employee, value.Employee);
        writer.WriteString(PropName_Id, value.Id);
        // Items are written as a JSON array by the list handler, which writes null for a null
        // list.
        writer.WritePropertyName(PropName_Items);
        ListNewItemSerializeHandler(writer, value.Items);
        writer.WriteString(PropName_Name, value.Name);
        writer.WriteString(PropName_Phone, value.Phone);
        writer.WritePropertyName(PropName_RequestedTime);
        JsonSerializer.Serialize(writer, value.RequestedTime, NullableDateTimeOffset);
        writer.WriteString(PropName_SourceId, value.SourceId);
        writer.WriteString(PropName_IntegrationOrderId, value.IntegrationOrderId);
        writer.WriteString(PropName_SourceChannelId, value.SourceChannelId);
        writer.WriteString(PropName_SourceChannelName, value.SourceChannelName);
        writer.WriteString(PropName_SourceDeviceId, value.SourceDeviceId);
        writer.WriteBoolean(PropName_SendGuestNotifications, value.SendGuestNotifications);
        writer.WriteString(PropName_Table, value.Table);
        // ExtendedData becomes a nested JSON object whose keys are the dictionary keys as they
        // stand.
        writer.WritePropertyName(PropName_ExtendedData);
        DictionaryStringStringSerializeHandler(writer, value.ExtendedData);
        // Automation becomes a nested object through the NewOrderAutomation handler. A null
        // Automation writes a null value.
        writer.WritePropertyName(PropName_Automation);
        NewOrderAutomationSerializeHandler(writer, value.Automation);

        // Closes the object opened at the start. Every property write above must fall between
        // these two calls.
        writer.WriteEndObject();
    }

    #endregion Top-level support for NewOrder

    #region Support for Dictionary
    /// <summary>
    /// The first access resolves the metadata through the options' resolver and casts it to the
    /// typed form. Later accesses return the cached instance.
    /// </summary>
    public JsonTypeInfo<Dictionary<string, string>> DictionaryStringString { get { return _DictionaryStringString ??= (JsonTypeInfo<System.Collections.Generic.Dictionary<string, string>>)Options.GetTypeInfo(typeof(System.Collections.Generic.Dictionary<string, string>)); } }

    /// <summary>
    /// If the options carry a custom converter for Dictionary&lt;string, string&gt;,
    /// TryGetTypeInfoForRuntimeCustomConverter supplies metadata built around it and the dictionary
    /// metadata below is skipped. Otherwise the metadata gets an empty-dictionary creator and the
    /// direct writer below.
    /// </summary>
    private JsonTypeInfo<Dictionary<string, string>> Create_DictionaryStringString(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<Dictionary<string, string>>(options, out JsonTypeInfo<Dictionary<string, string>> jsonTypeInfo))
        {
            JsonCollectionInfoValues<Dictionary<string, string>> objectInfo = new()
            {
                ObjectCreator = static () => new Dictionary<string, string>(),
                SerializeHandler = DictionaryStringStringSerializeHandler,
            };

            jsonTypeInfo = JsonMetadataServices.CreateDictionaryInfo<Dictionary<string, string>, string, string>(options, objectInfo);
            // Left at its default, so the type adds no number-handling override of its own.
            jsonTypeInfo.NumberHandling = default;
        }

        // Runs on both branches, so converter-based metadata is also recorded as coming from this
        // context.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Writes each pair as a JSON property in the dictionary's enumeration order. Keys are used as
    /// written, with no renaming. A null value is written as JSON null by WriteString. An empty
    /// dictionary produces {}, and for example a single pair with key "a" and value "1" produces
    /// {"a":"1"}.
    /// </summary>
    private void DictionaryStringStringSerializeHandler(Utf8JsonWriter writer, Dictionary<string, string>? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();

        foreach(var kvp in value)
        {
            writer.WriteString(kvp.Key, kvp.Value);
        }

        writer.WriteEndObject();
    }
    #endregion
    #region Support for List
    /// <summary>
    /// Cached on first access, like the other metadata properties.
    /// </summary>
    public JsonTypeInfo<List<AdvanceOrder>> ListAdvanceOrder { get { return _ListAdvanceOrder ??= (JsonTypeInfo<List<AdvanceOrder>>)Options.GetTypeInfo(typeof(List<AdvanceOrder>)); } }

    /// <summary>
    /// Follows the same pattern as the dictionary, but builds list metadata with an empty-list
    /// creator and the array writer below.
    /// </summary>
    private JsonTypeInfo<List<AdvanceOrder>> Create_ListAdvanceOrder(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<List<AdvanceOrder>>(options, out JsonTypeInfo<List<AdvanceOrder>> jsonTypeInfo))
        {
            JsonCollectionInfoValues<List<AdvanceOrder>> objectInfo = new()
            {
                ObjectCreator = static () => new List<AdvanceOrder>(),
                SerializeHandler = ListAdvanceOrderSerializeHandler,
            };

            jsonTypeInfo = JsonMetadataServices.CreateListInfo<List<AdvanceOrder>, AdvanceOrder>(options, objectInfo);
            jsonTypeInfo.NumberHandling = default;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Writes a JSON array by indexing the list in order. An empty list yields [] and a null list
    /// yields null. Each element is written by AdvanceOrderSerializeHandler.
    /// </summary>
    private void ListAdvanceOrderSerializeHandler(Utf8JsonWriter writer, List<AdvanceOrder>? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartArray();

        for (int i = 0; i < value.Count; i++)
        {
            AdvanceOrderSerializeHandler(writer, value[i]);
        }

        writer.WriteEndArray();
    }
    #endregion
    #region Support for List
    /// <summary>
    /// Cached on first access through Options.GetTypeInfo.
    /// </summary>
    public JsonTypeInfo<List<AdvanceOrderIdentifier>> ListAdvanceOrderIdentifier { get { return _ListAdvanceOrderIdentifier ??= (JsonTypeInfo<List<AdvanceOrderIdentifier>>)Options.GetTypeInfo(typeof(List<AdvanceOrderIdentifier>)); } }

    /// <summary>
    /// Uses the converter check first, then builds list metadata tied to the identifier array
    /// writer.
    /// </summary>
    private JsonTypeInfo<List<AdvanceOrderIdentifier>> Create_ListAdvanceOrderIdentifier(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<List<AdvanceOrderIdentifier>>(options, out JsonTypeInfo<List<AdvanceOrderIdentifier>> jsonTypeInfo))
        {
            JsonCollectionInfoValues<List<AdvanceOrderIdentifier>> objectInfo = new()
            {
                ObjectCreator = static () => new List<AdvanceOrderIdentifier>(),
                SerializeHandler = ListAdvanceOrderIdentifierSerializeHandler,
            };

            jsonTypeInfo = JsonMetadataServices.CreateListInfo<List<AdvanceOrderIdentifier>, AdvanceOrderIdentifier>(options, objectInfo);
            jsonTypeInfo.NumberHandling = default;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Writes an array of identifiers in list order. An empty list gives [] and null gives null.
    /// </summary>
    private void ListAdvanceOrderIdentifierSerializeHandler(Utf8JsonWriter writer, List<AdvanceOrderIdentifier>? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartArray();

        for (int i = 0; i < value.Count; i++)
        {
            AdvanceOrderIdentifierSerializeHandler(writer, value[i]);
        }

        writer.WriteEndArray();
    }
    #endregion
    #region Support for List
    /// <summary>
    /// Cached on first access through Options.GetTypeInfo.
    /// </summary>
    public JsonTypeInfo<List<AdvanceOrderItem>> ListAdvanceOrderItem { get { return _ListAdvanceOrderItem ??= (JsonTypeInfo<List<AdvanceOrderItem>>)Options.GetTypeInfo(typeof(List<AdvanceOrderItem>)); } }

    /// <summary>
    /// Builds list metadata for order items unless a runtime converter supplies it.
    /// </summary>
    private JsonTypeInfo<List<AdvanceOrderItem>> Create_ListAdvanceOrderItem(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<List<AdvanceOrderItem>>(options, out JsonTypeInfo<List<AdvanceOrderItem>> jsonTypeInfo))
        {
            JsonCollectionInfoValues<List<AdvanceOrderItem>> objectInfo = new()
            {
                ObjectCreator = static () => new List<AdvanceOrderItem>(),
                SerializeHandler = ListAdvanceOrderItemSerializeHandler,
            };

            jsonTypeInfo = JsonMetadataServices.CreateListInfo<List<AdvanceOrderItem>, AdvanceOrderItem>(options, objectInfo);
            jsonTypeInfo.NumberHandling = default;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Writes each item in index order through AdvanceOrderItemSerializeHandler. An empty list
    /// gives [].
    /// </summary>
    private void ListAdvanceOrderItemSerializeHandler(Utf8JsonWriter writer, List<AdvanceOrderItem>? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartArray();

        for (int i = 0; i < value.Count; i++)
        {
            AdvanceOrderItemSerializeHandler(writer, value[i]);
        }

        writer.WriteEndArray();
    }
    #endregion
    #region Support for List
    /// <summary>
    /// Cached on first access through Options.GetTypeInfo.
    /// </summary>
    public JsonTypeInfo<List<AdvanceOrderItemModifier>> ListAdvanceOrderItemModifier { get { return _ListAdvanceOrderItemModifier ??= (JsonTypeInfo<List<AdvanceOrderItemModifier>>)Options.GetTypeInfo(typeof(List<AdvanceOrderItemModifier>)); } }

    /// <summary>
    /// Builds list metadata for item modifiers unless a runtime converter supplies it.
    /// </summary>
    private JsonTypeInfo<List<AdvanceOrderItemModifier>> Create_ListAdvanceOrderItemModifier(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<List<AdvanceOrderItemModifier>>(options, out JsonTypeInfo<List<AdvanceOrderItemModifier>> jsonTypeInfo))
        {
            JsonCollectionInfoValues<List<AdvanceOrderItemModifier>> objectInfo = new()
            {
                ObjectCreator = static () => new List<AdvanceOrderItemModifier>(),
                SerializeHandler = ListAdvanceOrderItemModifierSerializeHandler,
            };

            jsonTypeInfo = JsonMetadataServices.CreateListInfo<List<AdvanceOrderItemModifier>, AdvanceOrderItemModifier>(options, objectInfo);
            jsonTypeInfo.NumberHandling = default;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Writes each modifier in index order. A list with zero elements gives [] and a null list
    /// gives null.
    /// </summary>
    private void ListAdvanceOrderItemModifierSerializeHandler(Utf8JsonWriter writer, List<AdvanceOrderItemModifier>? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartArray();

        for (int i = 0; i < value.Count; i++)
        {
            AdvanceOrderItemModifierSerializeHandler(writer, value[i]);
        }

        writer.WriteEndArray();
    }
    #endregion
    #region Support for List
    /// <summary>
    /// Resolved and cached like the other metadata properties, through the options' resolver.
    /// </summary>
    public JsonTypeInfo<List<AdvanceOrderRequest>> ListAdvanceOrderRequest { get { return _ListAdvanceOrderRequest ??= (JsonTypeInfo<List<AdvanceOrderRequest>>)Options.GetTypeInfo(typeof(List<AdvanceOrderRequest>)); } }
    #endregion
    #region Support for NewOrderAutomation
    /// <summary>
    /// The type is written with its full namespace, Dorroza.State.Services.NewOrderAutomation, in
    /// the cast and typeof. This keeps it distinct from this property, which has the same name.
    /// </summary>
    public JsonTypeInfo<NewOrderAutomation> NewOrderAutomation { get { return _NewOrderAutomation ??= (JsonTypeInfo<Dorroza.State.Services.NewOrderAutomation>)Options.GetTypeInfo(typeof(Dorroza.State.Services.NewOrderAutomation)); } }

    /// <summary>
    /// Builds object metadata when no runtime converter applies. Instances come from the public
    /// parameterless constructor, and no constructor parameters are bound. Property metadata comes
    /// from NewOrderAutomationPropInit.
    /// </summary>
    private JsonTypeInfo<NewOrderAutomation> Create_NewOrderAutomation(JsonSerializerOptions options)
    {

        if (!TryGetTypeInfoForRuntimeCustomConverter<NewOrderAutomation>(options, out JsonTypeInfo<NewOrderAutomation> jsonTypeInfo))
        {
            // The property initializer ignores its argument and reuses the options passed to this
            // method. The constructor attribute lookup uses reflection only when that factory is
            // called.
            JsonObjectInfoValues<NewOrderAutomation> objectInfo = new()
            {
                ObjectCreator = static () => new NewOrderAutomation(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => NewOrderAutomationPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = static () => typeof(NewOrderAutomation).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, Type.EmptyTypes, modifiers: null),
                SerializeHandler = NewOrderAutomationSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<NewOrderAutomation>(options, objectInfo);
            jsonTypeInfo.NumberHandling = default;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Builds metadata for the four properties in a fixed order: ReadyTime, ReleaseTime,
    /// FinishTime, FulfillTime. The array length must match the number of slots filled below.
    /// </summary>
    private static JsonPropertyInfo[] NewOrderAutomationPropInit(JsonSerializerOptions options)
    {
        JsonPropertyInfo[] properties = new JsonPropertyInfo[4];

        // Getter and Setter cast the untyped object to NewOrderAutomation. PropertyName supplies
        // the CLR name, and JsonPropertyName is null because no attribute gives a different name.
        // The reflection lookup for attributes runs only when AttributeProviderFactory is called.
        JsonPropertyInfoValues<DateTimeOffset?> info0 = new()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(NewOrderAutomation),
            Converter = null,
            Getter = static obj => ((NewOrderAutomation)obj).ReadyTime,
            Setter = static (obj, value) => ((NewOrderAutomation)obj).ReadyTime = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ReadyTime",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(NewOrderAutomation).GetProperty("ReadyTime", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(DateTimeOffset?), Type.EmptyTypes, modifiers: null),
        };

        properties[0] = JsonMetadataServices.CreatePropertyInfo<DateTimeOffset?>(options, info0);

        // ReleaseTime uses the same nullable DateTimeOffset form as ReadyTime.
        JsonPropertyInfoValues<DateTimeOffset?> info1 = new()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(NewOrderAutomation),
            Converter = null,
            Getter = static obj => ((NewOrderAutomation)obj).ReleaseTime,
            Setter = static (obj, value) => ((NewOrderAutomation)obj).ReleaseTime = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ReleaseTime",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(NewOrderAutomation).GetProperty("ReleaseTime", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(DateTimeOffset?), Type.EmptyTypes, modifiers: null),
        };

        properties[1] = JsonMetadataServices.CreatePropertyInfo<DateTimeOffset?>(options, info1);

        // FinishTime is the only non-nullable time, so its metadata is typed DateTimeOffset and
        // its reflection lookup matches on that type.
        JsonPropertyInfoValues<DateTimeOffset> info2 = new()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(NewOrderAutomation),
            Converter = null,
            Getter = static obj => ((NewOrderAutomation)obj).FinishTime,
            Setter = static (obj, value) => ((NewOrderAutomation)obj).FinishTime = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "FinishTime",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(NewOrderAutomation).GetProperty("FinishTime", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(DateTimeOffset), Type.EmptyTypes, modifiers: null),
        };

        properties[2] = JsonMetadataServices.CreatePropertyInfo<DateTimeOffset>(options, info2);

        // FulfillTime is nullable, like ReadyTime and ReleaseTime.
        JsonPropertyInfoValues<DateTimeOffset?> info3 = new()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(NewOrderAutomation),
            Converter = null,
            Getter = static obj => ((NewOrderAutomation)obj).FulfillTime,
            Setter = static (obj, value) => ((NewOrderAutomation)obj).FulfillTime = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "FulfillTime",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(NewOrderAutomation).GetProperty("FulfillTime", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, typeof(DateTimeOffset?), Type.EmptyTypes, modifiers: null),
        };

        properties[3] = JsonMetadataServices.CreatePropertyInfo<DateTimeOffset?>(options, info3);

        return properties;
    }

    /// <summary>
    /// Writes the four times in the same order as the property metadata. The three nullable times
    /// go through Serialize so an empty value becomes null.
    /// </summary>
    private void NewOrderAutomationSerializeHandler(Utf8JsonWriter writer, NewOrderAutomation? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();

        writer.WritePropertyName(PropName_ReadyTime);
        JsonSerializer.Serialize(writer, value.ReadyTime, NullableDateTimeOffset);
        writer.WritePropertyName(PropName_ReleaseTime);
        JsonSerializer.Serialize(writer, value.ReleaseTime, NullableDateTimeOffset);
        // FinishTime cannot be null, so WriteString writes it directly as an ISO 8601 date-time
        // string with its offset.
        writer.WriteString(PropName_FinishTime, value.FinishTime);
        writer.WritePropertyName(PropName_FulfillTime);
        JsonSerializer.Serialize(writer, value.FulfillTime, NullableDateTimeOffset);

        // Closes the automation object, so the caller can go on to the next property.
        writer.WriteEndObject();
    }
    #endregion
}
