#nullable disable warnings

namespace Dorroza.Ordering;

using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Dorroza.State.Services;


[JsonSourceGenerationOptions(UseStringEnumConverter = true)]
[JsonSerializable(typeof(List<Dorroza.State.AdvanceOrders.Site.AdvanceOrder>))]
[JsonSerializable(typeof(Dorroza.State.AdvanceOrders.Site.AdvanceOrderDetails))]
[JsonSerializable(typeof(List<Dorroza.State.AdvanceOrders.Site.AdvanceOrderRequest>))]
[JsonSerializable(typeof(Dorroza.State.AdvanceOrders.Site.ReconcileRequest))]
[JsonSerializable(typeof(Dorroza.State.AdvanceOrders.Site.ReconcileReply))]
[JsonSerializable(typeof(Dorroza.State.Services.NewOrder))]
[global::System.CodeDom.Compiler.GeneratedCode("System.Text.Json.SourceGeneration", "10.0.14.21808")]
internal partial class SerializationSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    private readonly static global::System.Reflection.BindingFlags InstanceMemberBindingFlags = global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic;

    private JsonTypeInfo<bool> _Boolean;
    public JsonTypeInfo<bool> Boolean
    {
        get => _Boolean ??= (JsonTypeInfo<bool>)Options.GetTypeInfo(typeof(bool));
    }

    private JsonTypeInfo<bool> Create_Boolean(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<bool>(options, out JsonTypeInfo<bool> jsonTypeInfo))
        {
            jsonTypeInfo = JsonMetadataServices.CreateValueInfo<bool>(options, JsonMetadataServices.BooleanConverter);
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    private JsonTypeInfo<decimal> _Decimal;
    public JsonTypeInfo<decimal> Decimal
    {
        get => _Decimal ??= (JsonTypeInfo<decimal>)Options.GetTypeInfo(typeof(decimal));
    }

    private JsonTypeInfo<decimal> Create_Decimal(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<decimal>(options, out JsonTypeInfo<decimal> jsonTypeInfo))
        {
            jsonTypeInfo = JsonMetadataServices.CreateValueInfo<decimal>(options, JsonMetadataServices.DecimalConverter);
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    private JsonTypeInfo<Dorroza.State.AdvanceOrders.AdvanceOrderStatus> _AdvanceOrderStatus;
    public JsonTypeInfo<Dorroza.State.AdvanceOrders.AdvanceOrderStatus> AdvanceOrderStatus
    {
        get => _AdvanceOrderStatus ??= (JsonTypeInfo<Dorroza.State.AdvanceOrders.AdvanceOrderStatus>)Options.GetTypeInfo(typeof(Dorroza.State.AdvanceOrders.AdvanceOrderStatus));
    }

    private JsonTypeInfo<Dorroza.State.AdvanceOrders.AdvanceOrderStatus> Create_AdvanceOrderStatus(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<Dorroza.State.AdvanceOrders.AdvanceOrderStatus>(options, out JsonTypeInfo<Dorroza.State.AdvanceOrders.AdvanceOrderStatus> jsonTypeInfo))
        {
            JsonConverter converter3 = ExpandConverter(typeof(Dorroza.State.AdvanceOrders.AdvanceOrderStatus), new JsonStringEnumConverter<Dorroza.State.AdvanceOrders.AdvanceOrderStatus>(), options, true);
            jsonTypeInfo = JsonMetadataServices.CreateValueInfo<Dorroza.State.AdvanceOrders.AdvanceOrderStatus>(options, converter3);
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    private JsonTypeInfo<Dorroza.State.AdvanceOrders.Site.AdvanceOrder> _AdvanceOrder;
    public JsonTypeInfo<Dorroza.State.AdvanceOrders.Site.AdvanceOrder> AdvanceOrder
    {
        get => _AdvanceOrder ??= (JsonTypeInfo<Dorroza.State.AdvanceOrders.Site.AdvanceOrder>)Options.GetTypeInfo(typeof(Dorroza.State.AdvanceOrders.Site.AdvanceOrder));
    }

    private JsonTypeInfo<Dorroza.State.AdvanceOrders.Site.AdvanceOrder> Create_AdvanceOrder(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<Dorroza.State.AdvanceOrders.Site.AdvanceOrder>(options, out JsonTypeInfo<Dorroza.State.AdvanceOrders.Site.AdvanceOrder> jsonTypeInfo))
        {
            JsonObjectInfoValues<Dorroza.State.AdvanceOrders.Site.AdvanceOrder> objectInfo = new()
            {
                ObjectCreator = () => new global::Dorroza.State.AdvanceOrders.Site.AdvanceOrder(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => AdvanceOrderPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrder).GetConstructor(InstanceMemberBindingFlags, binder: null, global::System.Type.EmptyTypes, modifiers: null),
                SerializeHandler = AdvanceOrderSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<Dorroza.State.AdvanceOrders.Site.AdvanceOrder>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    private static JsonPropertyInfo[] AdvanceOrderPropInit(JsonSerializerOptions options)
    {
        var properties = new JsonPropertyInfo[3];

        var info0 = new JsonPropertyInfoValues<global::System.Guid>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrder),
            Converter = null,
            Getter = static obj => ((global::Dorroza.State.AdvanceOrders.Site.AdvanceOrder)obj).Id,
            Setter = static (obj, value) => ((global::Dorroza.State.AdvanceOrders.Site.AdvanceOrder)obj).Id = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Id",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrder).GetProperty("Id", InstanceMemberBindingFlags, binder: null, returnType: typeof(global::System.Guid), global::System.Type.EmptyTypes, modifiers: null)
        };
        properties[0] = JsonMetadataServices.CreatePropertyInfo<global::System.Guid>(options, info0);

        var info1 = new JsonPropertyInfoValues<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrder),
            Converter = null,
            Getter = static obj => ((global::Dorroza.State.AdvanceOrders.Site.AdvanceOrder)obj).Change,
            Setter = static (obj, value) => ((global::Dorroza.State.AdvanceOrders.Site.AdvanceOrder)obj).Change = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Change",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrder).GetProperty("Change", InstanceMemberBindingFlags, binder: null, returnType: typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange), global::System.Type.EmptyTypes, modifiers: null)
        };
        properties[1] = JsonMetadataServices.CreatePropertyInfo<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange>(options, info1);

        var info2 = new JsonPropertyInfoValues<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderStatic>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrder),
            Converter = null,
            Getter = static obj => ((global::Dorroza.State.AdvanceOrders.Site.AdvanceOrder)obj).Static,
            Setter = static (obj, value) => ((global::Dorroza.State.AdvanceOrders.Site.AdvanceOrder)obj).Static = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Static",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrder).GetProperty("Static", InstanceMemberBindingFlags, binder: null, returnType: typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderStatic), global::System.Type.EmptyTypes, modifiers: null)
        };
        properties[2] = JsonMetadataServices.CreatePropertyInfo<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderStatic>(options, info2);

        return properties;
    }

    private void AdvanceOrderSerializeHandler(Utf8JsonWriter writer, global::Dorroza.State.AdvanceOrders.Site.AdvanceOrder value)
    {
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        writer.WriteString(PropName_Id, value.Id);
        writer.WritePropertyName(PropName_Change);
        AdvanceOrderChangeSerializeHandler(writer, value.Change);
        writer.WritePropertyName(PropName_Static);
        AdvanceOrderStaticSerializeHandler(writer, value.Static);
        writer.WriteEndObject();
    }

    private JsonTypeInfo<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderStatic> _AdvanceOrderStatic;

    private JsonTypeInfo<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange> _AdvanceOrderChange;
    public JsonTypeInfo<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange> AdvanceOrderChange
    {
        get => _AdvanceOrderChange ??= (JsonTypeInfo<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange>)Options.GetTypeInfo(typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange));
    }

    private JsonTypeInfo<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange> Create_AdvanceOrderChange(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange>(options, out JsonTypeInfo<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange> jsonTypeInfo))
        {
            JsonObjectInfoValues<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange> objectInfo = new()
            {
                ObjectCreator = () => new global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => AdvanceOrderChangePropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange).GetConstructor(InstanceMemberBindingFlags, binder: null, global::System.Type.EmptyTypes, modifiers: null),
                SerializeHandler = AdvanceOrderChangeSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    private static JsonPropertyInfo[] AdvanceOrderChangePropInit(JsonSerializerOptions options)
    {
        var properties = new JsonPropertyInfo[3];

        var info0 = new JsonPropertyInfoValues<global::System.Nullable<global::System.DateTimeOffset>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange),
            Converter = null,
            Getter = static obj => ((global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange)obj).CanceledTime,
            Setter = static (obj, value) => ((global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange)obj).CanceledTime = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "CanceledTime",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange).GetProperty("CanceledTime", InstanceMemberBindingFlags, binder: null, returnType: typeof(global::System.Nullable<global::System.DateTimeOffset>), global::System.Type.EmptyTypes, modifiers: null)
        };
        properties[0] = JsonMetadataServices.CreatePropertyInfo<global::System.Nullable<global::System.DateTimeOffset>>(options, info0);

        var info1 = new JsonPropertyInfoValues<global::System.Nullable<global::System.DateTimeOffset>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange),
            Converter = null,
            Getter = static obj => ((global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange)obj).QueuedTime,
            Setter = static (obj, value) => ((global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange)obj).QueuedTime = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "QueuedTime",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange).GetProperty("QueuedTime", InstanceMemberBindingFlags, binder: null, returnType: typeof(global::System.Nullable<global::System.DateTimeOffset>), global::System.Type.EmptyTypes, modifiers: null)
        };
        properties[1] = JsonMetadataServices.CreatePropertyInfo<global::System.Nullable<global::System.DateTimeOffset>>(options, info1);

        var info2 = new JsonPropertyInfoValues<global::Dorroza.State.AdvanceOrders.AdvanceOrderStatus>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange),
            Converter = null,
            Getter = static obj => ((global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange)obj).Status,
            Setter = static (obj, value) => ((global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange)obj).Status = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Status",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange).GetProperty("Status", InstanceMemberBindingFlags, binder: null, returnType: typeof(global::Dorroza.State.AdvanceOrders.AdvanceOrderStatus), global::System.Type.EmptyTypes, modifiers: null)
        };
        properties[2] = JsonMetadataServices.CreatePropertyInfo<global::Dorroza.State.AdvanceOrders.AdvanceOrderStatus>(options, info2);

        return properties;
    }

    private JsonTypeInfo<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderDetails> _AdvanceOrderDetails;
    private JsonTypeInfo<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderIdentifier> _AdvanceOrderIdentifier;
    private JsonTypeInfo<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderItem> _AdvanceOrderItem;
    private JsonTypeInfo<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderItemModifier> _AdvanceOrderItemModifier;
    private JsonTypeInfo<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderRequest> _AdvanceOrderRequest;
    private JsonTypeInfo<global::Dorroza.State.AdvanceOrders.Site.ReconcileReply> _ReconcileReply;
    private JsonTypeInfo<global::Dorroza.State.AdvanceOrders.Site.ReconcileRequest> _ReconcileRequest;
    private JsonTypeInfo<global::Dorroza.State.Services.NewItem> _NewItem;
    private JsonTypeInfo<global::Dorroza.State.Services.NewItemAutomation> _NewItemAutomation;
    private JsonTypeInfo<global::Dorroza.State.Services.NewItemKeyIngredient> _NewItemKeyIngredient;
    private JsonTypeInfo<global::Dorroza.State.Services.NewItemServiceItem> _NewItemServiceItem;
    private JsonTypeInfo<global::Dorroza.State.Services.NewItemStationAutomation> _NewItemStationAutomation;
    private JsonTypeInfo<global::Dorroza.State.Services.NewItemStationAutomation[]> _NewItemStationAutomationArray;
    private JsonTypeInfo<global::Dorroza.State.Services.NewOrder> _NewOrder;
    private JsonTypeInfo<global::Dorroza.State.Services.NewOrderAutomation> _NewOrderAutomation;
    private JsonTypeInfo<Dictionary<string, string>> _DictionaryStringString;
    private JsonTypeInfo<List<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrder>> _ListAdvanceOrder;
    private JsonTypeInfo<List<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderIdentifier>> _ListAdvanceOrderIdentifier;
    private JsonTypeInfo<List<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderItem>> _ListAdvanceOrderItem;
    private JsonTypeInfo<List<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderItemModifier>> _ListAdvanceOrderItemModifier;
    private JsonTypeInfo<List<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderRequest>> _ListAdvanceOrderRequest;
    private JsonTypeInfo<List<global::Dorroza.State.Services.NewItem>> _ListNewItem;
    private JsonTypeInfo<List<global::Dorroza.State.Services.NewItemKeyIngredient>> _ListNewItemKeyIngredient;
    private JsonTypeInfo<List<global::Dorroza.State.Services.NewItemServiceItem>> _ListNewItemServiceItem;
    private JsonTypeInfo<List<global::System.Guid>> _ListGuid;
    private JsonTypeInfo<List<int>> _ListInt32;
    private JsonTypeInfo<global::System.DateTimeOffset> _DateTimeOffset;
    private JsonTypeInfo<global::System.DateTimeOffset?> _NullableDateTimeOffset;
    private JsonTypeInfo<global::System.Guid> _Guid;
    private JsonTypeInfo<global::System.Guid?> _NullableGuid;
    private JsonTypeInfo<int> _Int32;
    private JsonTypeInfo<int?> _NullableInt32;
    private JsonTypeInfo<string> _String;
}
