#pragma warning disable CS0162 // Unreachable code detected
#pragma warning disable CS0219 // Variable is assigned but its value is never used
#pragma warning disable CS8625 // Cannot convert null literal to non-nullable reference type.
#pragma warning disable CS8631 // The type cannot be used as type parameter
#pragma warning disable SA1111 // Closing parenthesis should be on line of last parameter
#pragma warning disable SA1118 // Parameter should not span multiple lines
#pragma warning disable SA1202 // 'public' members should come before 'private' members

namespace Dorroza.Ordering
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    using Dorroza.State.AdvanceOrders;
    using Dorroza.State.AdvanceOrders.Site;
    using Dorroza.State.Services;

    internal partial class SerializationSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        private void AdvanceOrderChangeSerializeHandler(Utf8JsonWriter writer, AdvanceOrderChange value)
        {
            if ((object)value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_CanceledTime);
            JsonSerializer.Serialize(writer, value.CanceledTime, NullableDateTimeOffset);
            writer.WritePropertyName(PropName_QueuedTime);
            JsonSerializer.Serialize(writer, value.QueuedTime, NullableDateTimeOffset);
            writer.WritePropertyName(PropName_Status);
            JsonSerializer.Serialize(writer, value.Status, AdvanceOrderStatus);
            writer.WriteEndObject();
        }

        public JsonTypeInfo<AdvanceOrderDetails> AdvanceOrderDetails
        {
            get => _AdvanceOrderDetails ??= (JsonTypeInfo<AdvanceOrderDetails>)Options.GetTypeInfo(typeof(AdvanceOrderDetails));
        }

        private JsonTypeInfo<AdvanceOrderDetails> Create_AdvanceOrderDetails(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<AdvanceOrderDetails>(options, out JsonTypeInfo<AdvanceOrderDetails> jsonTypeInfo))
            {
                JsonObjectInfoValues<AdvanceOrderDetails> objectInfo = new()
                {
                    ObjectCreator = static () => new AdvanceOrderDetails(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => AdvanceOrderDetailsPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(AdvanceOrderDetails).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, Type.EmptyTypes, modifiers: null),
                    SerializeHandler = AdvanceOrderDetailsSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<AdvanceOrderDetails>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static JsonPropertyInfo[] AdvanceOrderDetailsPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[11];

            var info0 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(AdvanceOrderDetails),
                Converter = null,
                Getter = static (obj) => ((AdvanceOrderDetails)obj).Phone,
                Setter = static (obj, value) => ((AdvanceOrderDetails)obj).Phone = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Phone",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(AdvanceOrderDetails).GetProperty("Phone", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(string), Type.EmptyTypes, modifiers: null)
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo<string?>(options, info0);

            var info1 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(AdvanceOrderDetails),
                Converter = null,
                Getter = static (obj) => ((AdvanceOrderDetails)obj).Employee,
                Setter = static (obj, value) => ((AdvanceOrderDetails)obj).Employee = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Employee",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(AdvanceOrderDetails).GetProperty("Employee", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(string), Type.EmptyTypes, modifiers: null)
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo<string?>(options, info1);

            var info2 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(AdvanceOrderDetails),
                Converter = null,
                Getter = static (obj) => ((AdvanceOrderDetails)obj).Table,
                Setter = static (obj, value) => ((AdvanceOrderDetails)obj).Table = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Table",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(AdvanceOrderDetails).GetProperty("Table", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(string), Type.EmptyTypes, modifiers: null)
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo<string?>(options, info2);

            var info3 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(AdvanceOrderDetails),
                Converter = null,
                Getter = static (obj) => ((AdvanceOrderDetails)obj).SendGuestNotifications,
                Setter = static (obj, value) => ((AdvanceOrderDetails)obj).SendGuestNotifications = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "SendGuestNotifications",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(AdvanceOrderDetails).GetProperty("SendGuestNotifications", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(bool), Type.EmptyTypes, modifiers: null)
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info3);

            var info4 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(AdvanceOrderDetails),
                Converter = null,
                Getter = static (obj) => ((AdvanceOrderDetails)obj).SourceId,
                Setter = static (obj, value) => ((AdvanceOrderDetails)obj).SourceId = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "SourceId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(AdvanceOrderDetails).GetProperty("SourceId", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(string), Type.EmptyTypes, modifiers: null)
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo<string?>(options, info4);

            var info5 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(AdvanceOrderDetails),
                Converter = null,
                Getter = static (obj) => ((AdvanceOrderDetails)obj).SourceChannelId,
                Setter = static (obj, value) => ((AdvanceOrderDetails)obj).SourceChannelId = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "SourceChannelId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(AdvanceOrderDetails).GetProperty("SourceChannelId", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(string), Type.EmptyTypes, modifiers: null)
            };
            properties[5] = JsonMetadataServices.CreatePropertyInfo<string?>(options, info5);

            var info6 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(AdvanceOrderDetails),
                Converter = null,
                Getter = static (obj) => ((AdvanceOrderDetails)obj).SourceChannelName,
                Setter = static (obj, value) => ((AdvanceOrderDetails)obj).SourceChannelName = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "SourceChannelName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(AdvanceOrderDetails).GetProperty("SourceChannelName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(string), Type.EmptyTypes, modifiers: null)
            };
            properties[6] = JsonMetadataServices.CreatePropertyInfo<string?>(options, info6);
            properties[6].IsGetNullable = false;
            properties[6].IsSetNullable = false;

            var info7 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(AdvanceOrderDetails),
                Converter = null,
                Getter = static (obj) => ((AdvanceOrderDetails)obj).SourceDeviceId,
                Setter = static (obj, value) => ((AdvanceOrderDetails)obj).SourceDeviceId = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "SourceDeviceId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(AdvanceOrderDetails).GetProperty("SourceDeviceId", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(string), Type.EmptyTypes, modifiers: null)
            };
            properties[7] = JsonMetadataServices.CreatePropertyInfo<string?>(options, info7);

            var info8 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(AdvanceOrderDetails),
                Converter = null,
                Getter = static (obj) => ((AdvanceOrderDetails)obj).IntegrationOrderId,
                Setter = static (obj, value) => ((AdvanceOrderDetails)obj).IntegrationOrderId = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "IntegrationOrderId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(AdvanceOrderDetails).GetProperty("IntegrationOrderId", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(string), Type.EmptyTypes, modifiers: null)
            };
            properties[8] = JsonMetadataServices.CreatePropertyInfo<string?>(options, info8);

            var info9 = new JsonPropertyInfoValues<List<AdvanceOrderItem>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(AdvanceOrderDetails),
                Converter = null,
                Getter = static (obj) => ((AdvanceOrderDetails)obj).Items,
                Setter = static (obj, value) => ((AdvanceOrderDetails)obj).Items = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Items",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(AdvanceOrderDetails).GetProperty("Items", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(List<AdvanceOrderItem>), Type.EmptyTypes, modifiers: null)
            };
            properties[9] = JsonMetadataServices.CreatePropertyInfo<List<AdvanceOrderItem>>(options, info9);
            properties[9].IsGetNullable = false;
            properties[9].IsSetNullable = false;

            var info10 = new JsonPropertyInfoValues<Dictionary<string, string?>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(AdvanceOrderDetails),
                Converter = null,
                Getter = static (obj) => ((AdvanceOrderDetails)obj).ExtendedData,
                Setter = static (obj, value) => ((AdvanceOrderDetails)obj).ExtendedData = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ExtendedData",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(AdvanceOrderDetails).GetProperty("ExtendedData", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(Dictionary<string, string?>), Type.EmptyTypes, modifiers: null)
            };
            properties[10] = JsonMetadataServices.CreatePropertyInfo<Dictionary<string, string?>>(options, info10);
            properties[10].IsGetNullable = false;
            properties[10].IsSetNullable = false;

            return properties;
        }

        private void AdvanceOrderDetailsSerializeHandler(Utf8JsonWriter writer, AdvanceOrderDetails value)
        {
            if ((object)value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_Phone, value.Phone);
            writer.WriteString(PropName_Employee, value.Employee);
            writer.WriteString(PropName_Table, value.Table);
            writer.WriteBoolean(PropName_SendGuestNotifications, value.SendGuestNotifications);
            writer.WriteString(PropName_SourceId, value.SourceId);
            writer.WriteString(PropName_SourceChannelId, value.SourceChannelId);
            writer.WriteString(PropName_SourceChannelName, value.SourceChannelName);
            writer.WriteString(PropName_SourceDeviceId, value.SourceDeviceId);
            writer.WriteString(PropName_IntegrationOrderId, value.IntegrationOrderId);
            writer.WritePropertyName(PropName_Items);
            ListAdvanceOrderItemSerializeHandler(writer, value.Items);
            writer.WritePropertyName(PropName_ExtendedData);
            DictionaryStringStringSerializeHandler(writer, value.ExtendedData);
            writer.WriteEndObject();
        }

        public JsonTypeInfo<AdvanceOrderIdentifier> AdvanceOrderIdentifier
        {
            get => _AdvanceOrderIdentifier ??= (JsonTypeInfo<AdvanceOrderIdentifier>)Options.GetTypeInfo(typeof(AdvanceOrderIdentifier));
        }

        private JsonTypeInfo<AdvanceOrderIdentifier> Create_AdvanceOrderIdentifier(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<AdvanceOrderIdentifier>(options, out JsonTypeInfo<AdvanceOrderIdentifier> jsonTypeInfo))
            {
                JsonObjectInfoValues<AdvanceOrderIdentifier> objectInfo = new()
                {
                    ObjectCreator = static () => new AdvanceOrderIdentifier(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => AdvanceOrderIdentifierPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(AdvanceOrderIdentifier).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, Type.EmptyTypes, modifiers: null),
                    SerializeHandler = AdvanceOrderIdentifierSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<AdvanceOrderIdentifier>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
