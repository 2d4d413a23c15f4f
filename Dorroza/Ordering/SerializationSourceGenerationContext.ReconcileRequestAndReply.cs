/*
 * Supplies System.Text.Json metadata for two types, ReconcileReply and ReconcileRequest from the
 * advance-order site state, and for NewItem from the services state. Each public property caches a
 * JsonTypeInfo that it gets from Options.GetTypeInfo. Each Create_ method builds that info from a
 * parameterless constructor, a property initializer and a direct-write serialize handler, unless
 * TryGetTypeInfoForRuntimeCustomConverter supplies one first. The property initializers give the
 * getters and setters used by the metadata path. The serialize handlers write each property in a
 * fixed order and hand list contents to the list handlers.
 */
using System.CodeDom.Compiler;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Runtime;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Converters;
using System.Text.Json.Serialization.Metadata;
using System.Runtime.InteropServices;
using System.Text.Json.Nodes;

namespace Dorroza.Ordering;

internal partial class SerializationSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    /// <summary>
    /// The first read asks Options.GetTypeInfo for ReconcileReply, casts the result and stores it
    /// in _ReconcileReply. Later reads return that stored instance and make no further lookups.
    /// </summary>
    public JsonTypeInfo<Dorroza.State.AdvanceOrders.Site.ReconcileReply> ReconcileReply
    {
        get => _ReconcileReply ??= (JsonTypeInfo<Dorroza.State.AdvanceOrders.Site.ReconcileReply>)Options.GetTypeInfo(typeof(Dorroza.State.AdvanceOrders.Site.ReconcileReply));
    }

    private JsonTypeInfo<Dorroza.State.AdvanceOrders.Site.ReconcileReply> Create_ReconcileReply(JsonSerializerOptions options)
    {
        // When this call yields type info backed by a converter registered at runtime, that info
        // is used as is. The object metadata below is then never built, and only
        // OriginatingResolver is set on it.
        if (!TryGetTypeInfoForRuntimeCustomConverter<Dorroza.State.AdvanceOrders.Site.ReconcileReply>(options, out JsonTypeInfo<Dorroza.State.AdvanceOrders.Site.ReconcileReply> jsonTypeInfo))
        {
            // Reading creates the reply through its parameterless constructor and then assigns
            // each property through the setters from ReconcileReplyPropInit. There is no
            // parameterized constructor path, so both constructor-parameter entries are null. The
            // initializer ignores its argument and uses the options captured here. The attribute
            // provider runs its reflection lookup only when called.
            JsonObjectInfoValues<Dorroza.State.AdvanceOrders.Site.ReconcileReply> objectInfo = new JsonObjectInfoValues<Dorroza.State.AdvanceOrders.Site.ReconcileReply>
            {
                ObjectCreator = () => new Dorroza.State.AdvanceOrders.Site.ReconcileReply(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => ReconcileReplyPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(Dorroza.State.AdvanceOrders.Site.ReconcileReply).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                SerializeHandler = ReconcileReplySerializeHandler
            };
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<Dorroza.State.AdvanceOrders.Site.ReconcileReply>(options, objectInfo);
            // Null sets no number handling at the type level, so the setting on the options
            // applies instead.
            jsonTypeInfo.NumberHandling = null;
        }
        // Both branches reach this line, so info from the custom-converter path is also tagged
        // with this context as its resolver.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Builds the two property descriptors, with ToPull at index 0 and ToPush at index 1. The array
    /// order is the order the metadata path visits the properties.
    /// </summary>
    private static JsonPropertyInfo[] ReconcileReplyPropInit(JsonSerializerOptions options)
    {
        JsonPropertyInfo[] properties = new JsonPropertyInfo[2];

        // With Converter left null, the converter for List<Guid> is resolved from the options. The
        // getter and setter cast the untyped object back to ReconcileReply, so they must only
        // receive reply instances.
        var info0 = new JsonPropertyInfoValues<global::System.Collections.Generic.List<global::System.Guid>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Dorroza.State.AdvanceOrders.Site.ReconcileReply),
            Converter = null,
            Getter = static obj => ((Dorroza.State.AdvanceOrders.Site.ReconcileReply)obj).ToPull,
            Setter = static (obj, value) => ((Dorroza.State.AdvanceOrders.Site.ReconcileReply)obj).ToPull = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ToPull",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(Dorroza.State.AdvanceOrders.Site.ReconcileReply).GetProperty("ToPull", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Collections.Generic.List<global::System.Guid>), global::System.Array.Empty<global::System.Type>(), null),
        };

        properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
        // Setting both flags to false marks the getter and setter as non-nullable. When the
        // options respect nullable annotations, a null ToPull is then rejected on write and on
        // read instead of being passed through.
        properties[0].IsGetNullable = false;
        properties[0].IsSetNullable = false;

        var info1 = new JsonPropertyInfoValues<global::System.Collections.Generic.List<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderRequest>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Dorroza.State.AdvanceOrders.Site.ReconcileReply),
            Converter = null,
            Getter = static obj => ((Dorroza.State.AdvanceOrders.Site.ReconcileReply)obj).ToPush,
            Setter = static (obj, value) => ((Dorroza.State.AdvanceOrders.Site.ReconcileReply)obj).ToPush = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ToPush",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(Dorroza.State.AdvanceOrders.Site.ReconcileReply).GetProperty("ToPush", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Collections.Generic.List<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderRequest>), global::System.Array.Empty<global::System.Type>(), null),
        };

        // ToPush, a list of AdvanceOrderRequest, gets the same non-nullable marking as ToPull.
        properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
        properties[1].IsGetNullable = false;
        properties[1].IsSetNullable = false;

        return properties;
    }

    /// <summary>
    /// Writes the reply straight to the writer and skips the converter machinery. A null reply
    /// becomes a JSON null. Otherwise the handler writes an object with the ToPull entry first and
    /// the ToPush entry second.
    /// </summary>
    private void ReconcileReplySerializeHandler(Utf8JsonWriter writer, Dorroza.State.AdvanceOrders.Site.ReconcileReply value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        writer.WritePropertyName(PropName_ToPull);
        // The list is passed on with no null check here, so ListGuidSerializeHandler decides what
        // a null ToPull produces.
        ListGuidSerializeHandler(writer, value.ToPull);
        writer.WritePropertyName(PropName_ToPush);
        ListAdvanceOrderRequestSerializeHandler(writer, value.ToPush);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Works like the ReconcileReply property but caches in _ReconcileRequest.
    /// </summary>
    public JsonTypeInfo<Dorroza.State.AdvanceOrders.Site.ReconcileRequest> ReconcileRequest
    {
        get => _ReconcileRequest ??= (JsonTypeInfo<Dorroza.State.AdvanceOrders.Site.ReconcileRequest>)Options.GetTypeInfo(typeof(Dorroza.State.AdvanceOrders.Site.ReconcileRequest));
    }

    /// <summary>
    /// Follows the same steps as Create_ReconcileReply. The differences are that
    /// ReconcileRequestPropInit supplies the properties and ReconcileRequestSerializeHandler
    /// handles writing.
    /// </summary>
    private JsonTypeInfo<Dorroza.State.AdvanceOrders.Site.ReconcileRequest> Create_ReconcileRequest(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<Dorroza.State.AdvanceOrders.Site.ReconcileRequest>(options, out JsonTypeInfo<Dorroza.State.AdvanceOrders.Site.ReconcileRequest> jsonTypeInfo))
        {
            JsonObjectInfoValues<Dorroza.State.AdvanceOrders.Site.ReconcileRequest> objectInfo = new JsonObjectInfoValues<Dorroza.State.AdvanceOrders.Site.ReconcileRequest>
            {
                ObjectCreator = () => new Dorroza.State.AdvanceOrders.Site.ReconcileRequest(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => ReconcileRequestPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(Dorroza.State.AdvanceOrders.Site.ReconcileRequest).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                SerializeHandler = ReconcileRequestSerializeHandler
            };
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<Dorroza.State.AdvanceOrders.Site.ReconcileRequest>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Builds two descriptors, with CurrentTime at index 0 and Existing at index 1.
    /// </summary>
    private static JsonPropertyInfo[] ReconcileRequestPropInit(JsonSerializerOptions options)
    {
        JsonPropertyInfo[] properties = new JsonPropertyInfo[2];

        // CurrentTime is a DateTimeOffset value type and can never be null. That is why no
        // nullability flags are set on index 0 after it is created, unlike the list at index 1.
        var info0 = new JsonPropertyInfoValues<global::System.DateTimeOffset>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Dorroza.State.AdvanceOrders.Site.ReconcileRequest),
            Converter = null,
            Getter = static obj => ((Dorroza.State.AdvanceOrders.Site.ReconcileRequest)obj).CurrentTime,
            Setter = static (obj, value) => ((Dorroza.State.AdvanceOrders.Site.ReconcileRequest)obj).CurrentTime = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "CurrentTime",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(Dorroza.State.AdvanceOrders.Site.ReconcileRequest).GetProperty("CurrentTime", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.DateTimeOffset), global::System.Array.Empty<global::System.Type>(), null),
        };

        properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

        // Existing holds AdvanceOrderIdentifier entries. Like the reply's lists, it has no
        // converter override and is marked non-nullable below.
        var info1 = new JsonPropertyInfoValues<global::System.Collections.Generic.List<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderIdentifier>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Dorroza.State.AdvanceOrders.Site.ReconcileRequest),
            Converter = null,
            Getter = static obj => ((Dorroza.State.AdvanceOrders.Site.ReconcileRequest)obj).Existing,
            Setter = static (obj, value) => ((Dorroza.State.AdvanceOrders.Site.ReconcileRequest)obj).Existing = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Existing",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(Dorroza.State.AdvanceOrders.Site.ReconcileRequest).GetProperty("Existing", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Collections.Generic.List<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderIdentifier>), global::System.Array.Empty<global::System.Type>(), null),
        };

        properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
        properties[1].IsGetNullable = false;
        properties[1].IsSetNullable = false;

        return properties;
    }

    /// <summary>
    /// A null request is written as a JSON null. Otherwise the handler writes an object with
    /// CurrentTime first and Existing second.
    /// </summary>
    private void ReconcileRequestSerializeHandler(Utf8JsonWriter writer, Dorroza.State.AdvanceOrders.Site.ReconcileRequest value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        // WriteString writes the DateTimeOffset inline as ISO 8601 text that includes the offset,
        // so no converter lookup happens for this value.
        writer.WriteString(PropName_CurrentTime, value.CurrentTime);
        writer.WritePropertyName(PropName_Existing);
        // Existing goes to the list handler without a null check, matching the ToPull handling in
        // the reply.
        ListAdvanceOrderIdentifierSerializeHandler(writer, value.Existing);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Caches NewItem metadata in _NewItem using the same first-read lookup as the two reconcile
    /// properties.
    /// </summary>
    public JsonTypeInfo<Dorroza.State.Services.NewItem> NewItem
    {
        get => _NewItem ??= (JsonTypeInfo<Dorroza.State.Services.NewItem>)Options.GetTypeInfo(typeof(Dorroza.State.Services.NewItem));
    }

    /// <summary>
    /// Builds NewItem metadata in the same way as the other Create_ methods. NewItemPropInit
    /// supplies the property descriptors and NewItemSerializeHandler serves as the direct-write
    /// path.
    /// </summary>
    private JsonTypeInfo<Dorroza.State.Services.NewItem> Create_NewItem(JsonSerializerOptions options)
    {
        // A converter registered at runtime for NewItem takes precedence here too and skips the
        // object metadata built below.
        if (!TryGetTypeInfoForRuntimeCustomConverter<Dorroza.State.Services.NewItem>(options, out JsonTypeInfo<Dorroza.State.Services.NewItem> jsonTypeInfo))
        {
            JsonObjectInfoValues<Dorroza.State.Services.NewItem> objectInfo = new JsonObjectInfoValues<Dorroza.State.Services.NewItem>
            {
                ObjectCreator = () => new Dorroza.State.Services.NewItem(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => NewItemPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(Dorroza.State.Services.NewItem).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                SerializeHandler = NewItemSerializeHandler
            };
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<Dorroza.State.Services.NewItem>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }
        // This line is reached on both paths, so the returned NewItem info always names this
        // context as its originating resolver.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
