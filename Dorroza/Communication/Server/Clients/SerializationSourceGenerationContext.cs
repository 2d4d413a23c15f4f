#pragma warning disable CS0162, CS8618

namespace Dorroza.Communication.Server.Clients
{
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    /// <summary>Source-generated Metadata provider used by <see cref="Clients.SerializationSourceGenerationContext"/>.</summary>
    [System.CodeDom.Compiler.GeneratedCode("System.Text.Json.SourceGeneration", "10.0.14.21808")]
    [JsonSourceGenerationOptions(UseStringEnumConverter = true)]
    [JsonSerializable(typeof(global::Dorroza.Authentication.Site.AuthenticationInfo))]
    [JsonSerializable(typeof(global::Dorroza.Authentication.Site.AuthenticationResult))]
    [JsonSerializable(typeof(global::Dorroza.Registration.Site.RegisterRequest))]
    [JsonSerializable(typeof(global::Dorroza.Registration.Site.RegisterResult))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::Dorroza.Registration.Site.Registration>))]
    [JsonSerializable(typeof(global::Dorroza.Site.SiteInfo))]
    [JsonSerializable(typeof(global::Dorroza.Activation.Site.ActivationRequest))]
    [JsonSerializable(typeof(global::Dorroza.Activation.CheckActivationStatusRequest))]
    [JsonSerializable(typeof(global::Dorroza.Activation.Site.ActivationResult))]
    [JsonSerializable(typeof(global::Dorroza.Activation.ActivationStatusResult))]
    [JsonSerializable(typeof(global::Dorroza.Notification.Site.AcknowledgeMessage))]
    [JsonSerializable(typeof(global::Dorroza.Communication.Site.StatusMessage))]
    internal partial class SerializationSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        private JsonTypeInfo<global::System.Boolean> _Boolean;
        public JsonTypeInfo<global::System.Boolean> Boolean => _Boolean ?? (_Boolean = (JsonTypeInfo<global::System.Boolean>)Options.GetTypeInfo(typeof(global::System.Boolean)));

        private JsonTypeInfo<global::System.Boolean> Create_Boolean(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Boolean>(options, out JsonTypeInfo<global::System.Boolean> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<global::System.Boolean>(options, JsonMetadataServices.BooleanConverter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private JsonTypeInfo<global::Dorroza.Activation.ActivationStatusResult> _ActivationStatusResult;
        public JsonTypeInfo<global::Dorroza.Activation.ActivationStatusResult> ActivationStatusResult => _ActivationStatusResult ?? (_ActivationStatusResult = (JsonTypeInfo<global::Dorroza.Activation.ActivationStatusResult>)Options.GetTypeInfo(typeof(global::Dorroza.Activation.ActivationStatusResult)));
        private JsonTypeInfo<global::Dorroza.Activation.CheckActivationStatusRequest> _CheckActivationStatusRequest;
        public JsonTypeInfo<global::Dorroza.Activation.CheckActivationStatusRequest> CheckActivationStatusRequest => _CheckActivationStatusRequest ?? (_CheckActivationStatusRequest = (JsonTypeInfo<global::Dorroza.Activation.CheckActivationStatusRequest>)Options.GetTypeInfo(typeof(global::Dorroza.Activation.CheckActivationStatusRequest)));
        private JsonTypeInfo<global::Dorroza.Activation.Site.ActivationRequest> _ActivationRequest;
        public JsonTypeInfo<global::Dorroza.Activation.Site.ActivationRequest> ActivationRequest => _ActivationRequest ?? (_ActivationRequest = (JsonTypeInfo<global::Dorroza.Activation.Site.ActivationRequest>)Options.GetTypeInfo(typeof(global::Dorroza.Activation.Site.ActivationRequest)));
        private JsonTypeInfo<global::Dorroza.Activation.Site.ActivationResult> _ActivationResult;
        public JsonTypeInfo<global::Dorroza.Activation.Site.ActivationResult> ActivationResult => _ActivationResult ?? (_ActivationResult = (JsonTypeInfo<global::Dorroza.Activation.Site.ActivationResult>)Options.GetTypeInfo(typeof(global::Dorroza.Activation.Site.ActivationResult)));
        private JsonTypeInfo<global::Dorroza.Authentication.Site.AuthenticationInfo> _AuthenticationInfo;
        private JsonTypeInfo<global::Dorroza.Authentication.Site.AuthenticationResult> _AuthenticationResult;
        private JsonTypeInfo<global::Dorroza.Authentication.Site.AuthenticationResultCode> _AuthenticationResultCode;
        private JsonTypeInfo<global::Dorroza.Authentication.Site.TokenInfo> _TokenInfo;
        private JsonTypeInfo<global::Dorroza.Communication.ConnectionStatus> _ConnectionStatus;
        private JsonTypeInfo<global::Dorroza.Communication.Site.DeviceStatus> _DeviceStatus;
        private JsonTypeInfo<global::Dorroza.Communication.Site.DeviceStatus[]> _DeviceStatusArray;
        private JsonTypeInfo<global::Dorroza.Communication.Site.StatusMessage> _StatusMessage;
        private JsonTypeInfo<global::Dorroza.Notification.Site.AcknowledgeMessage> _AcknowledgeMessage;
        private JsonTypeInfo<global::Dorroza.Registration.Site.RegisterRequest> _RegisterRequest;
        private JsonTypeInfo<global::Dorroza.Registration.Site.RegisterResult> _RegisterResult;
        private JsonTypeInfo<global::Dorroza.Registration.Site.RegisterResultCode> _RegisterResultCode;
        private JsonTypeInfo<global::Dorroza.Registration.Site.Registration> _Registration;
        private JsonTypeInfo<global::Dorroza.Site.SiteInfo> _SiteInfo;
        private JsonTypeInfo<global::System.Collections.Generic.List<global::Dorroza.Registration.Site.Registration>> _ListRegistration;
        private JsonTypeInfo<global::System.DateTimeOffset> _DateTimeOffset;
        private JsonTypeInfo<global::System.Guid> _Guid;
        private JsonTypeInfo<global::System.Guid?> _NullableGuid;
        private JsonTypeInfo<global::System.Net.IPAddress> _IPAddress;
        private JsonTypeInfo<global::System.Net.Sockets.AddressFamily> _AddressFamily;
        private JsonTypeInfo<global::System.Version> _Version;
        private JsonTypeInfo<global::System.Int32> _Int32;
        private JsonTypeInfo<global::System.Int32?> _NullableInt32;
        private JsonTypeInfo<global::System.Int64> _Int64;
        private JsonTypeInfo<global::System.String> _String;

        private const global::System.Reflection.BindingFlags InstanceMemberBindingFlags = global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic;

        private JsonTypeInfo<global::Dorroza.Activation.ActivationStatusResult> Create_ActivationStatusResult(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter(options, out JsonTypeInfo<global::Dorroza.Activation.ActivationStatusResult> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::Dorroza.Activation.ActivationStatusResult> objectInfo = new()
                {
                    ObjectCreator = static () => new global::Dorroza.Activation.ActivationStatusResult(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ActivationStatusResultPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Activation.ActivationStatusResult).GetConstructor(InstanceMemberBindingFlags, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = ActivationStatusResultSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::Dorroza.Activation.ActivationStatusResult>(options, objectInfo);
                jsonTypeInfo.NumberHandling = default;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static JsonPropertyInfo[] ActivationStatusResultPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[3];

            var info0 = new JsonPropertyInfoValues<global::System.Boolean>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Activation.ActivationStatusResult),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Activation.ActivationStatusResult)obj).Success,
                Setter = static (obj, value) => ((global::Dorroza.Activation.ActivationStatusResult)obj).Success = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Success",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Activation.ActivationStatusResult).GetProperty("Success", InstanceMemberBindingFlags, binder: null, returnType: typeof(global::System.Boolean), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo<global::System.Boolean>(options, info0);

            var info1 = new JsonPropertyInfoValues<global::System.Guid?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Activation.ActivationStatusResult),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Activation.ActivationStatusResult)obj).Site,
                Setter = static (obj, value) => ((global::Dorroza.Activation.ActivationStatusResult)obj).Site = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Site",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Activation.ActivationStatusResult).GetProperty("Site", InstanceMemberBindingFlags, binder: null, returnType: typeof(global::System.Guid?), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo<global::System.Guid?>(options, info1);

            var info2 = new JsonPropertyInfoValues<global::System.Int32?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Activation.ActivationStatusResult),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Activation.ActivationStatusResult)obj).Device,
                Setter = static (obj, value) => ((global::Dorroza.Activation.ActivationStatusResult)obj).Device = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Device",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Activation.ActivationStatusResult).GetProperty("Device", InstanceMemberBindingFlags, binder: null, returnType: typeof(global::System.Int32?), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo<global::System.Int32?>(options, info2);

            return properties;
        }

        private void ActivationStatusResultSerializeHandler(Utf8JsonWriter writer, global::Dorroza.Activation.ActivationStatusResult? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteBoolean(PropName_Success, value.Success);
            writer.WritePropertyName(PropName_Site);
            JsonSerializer.Serialize(writer, value.Site, NullableGuid);
            writer.WritePropertyName(PropName_Device);
            JsonSerializer.Serialize(writer, value.Device, NullableInt32);
            writer.WriteEndObject();
        }
        private JsonTypeInfo<global::Dorroza.Activation.CheckActivationStatusRequest> Create_CheckActivationStatusRequest(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter(options, out JsonTypeInfo<global::Dorroza.Activation.CheckActivationStatusRequest> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::Dorroza.Activation.CheckActivationStatusRequest> objectInfo = new()
                {
                    ObjectCreator = static () => new global::Dorroza.Activation.CheckActivationStatusRequest(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => CheckActivationStatusRequestPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Activation.CheckActivationStatusRequest).GetConstructor(InstanceMemberBindingFlags, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = CheckActivationStatusRequestSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::Dorroza.Activation.CheckActivationStatusRequest>(options, objectInfo);
                jsonTypeInfo.NumberHandling = default;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static JsonPropertyInfo[] CheckActivationStatusRequestPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[2];

            var info0 = new JsonPropertyInfoValues<global::System.String>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Activation.CheckActivationStatusRequest),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Activation.CheckActivationStatusRequest)obj).SystemId,
                Setter = static (obj, value) => ((global::Dorroza.Activation.CheckActivationStatusRequest)obj).SystemId = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "SystemId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Activation.CheckActivationStatusRequest).GetProperty("SystemId", InstanceMemberBindingFlags, binder: null, returnType: typeof(global::System.String), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo<global::System.String>(options, info0);
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            var info1 = new JsonPropertyInfoValues<global::System.String>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Activation.CheckActivationStatusRequest),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Activation.CheckActivationStatusRequest)obj).Code,
                Setter = static (obj, value) => ((global::Dorroza.Activation.CheckActivationStatusRequest)obj).Code = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Code",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Activation.CheckActivationStatusRequest).GetProperty("Code", InstanceMemberBindingFlags, binder: null, returnType: typeof(global::System.String), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo<global::System.String>(options, info1);
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            return properties;
        }

        private void CheckActivationStatusRequestSerializeHandler(Utf8JsonWriter writer, global::Dorroza.Activation.CheckActivationStatusRequest? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_SystemId, value.SystemId);
            writer.WriteString(PropName_Code, value.Code);
            writer.WriteEndObject();
        }
        private JsonTypeInfo<global::Dorroza.Activation.Site.ActivationRequest> Create_ActivationRequest(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter(options, out JsonTypeInfo<global::Dorroza.Activation.Site.ActivationRequest> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::Dorroza.Activation.Site.ActivationRequest> objectInfo = new()
                {
                    ObjectCreator = static () => new global::Dorroza.Activation.Site.ActivationRequest(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ActivationRequestPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Activation.Site.ActivationRequest).GetConstructor(InstanceMemberBindingFlags, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = ActivationRequestSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::Dorroza.Activation.Site.ActivationRequest>(options, objectInfo);
                jsonTypeInfo.NumberHandling = default;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static JsonPropertyInfo[] ActivationRequestPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[1];

            var info0 = new JsonPropertyInfoValues<global::System.String>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Activation.Site.ActivationRequest),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Activation.Site.ActivationRequest)obj).SystemId,
                Setter = static (obj, value) => ((global::Dorroza.Activation.Site.ActivationRequest)obj).SystemId = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "SystemId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Activation.Site.ActivationRequest).GetProperty("SystemId", InstanceMemberBindingFlags, binder: null, returnType: typeof(global::System.String), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo<global::System.String>(options, info0);
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            return properties;
        }

        private void ActivationRequestSerializeHandler(Utf8JsonWriter writer, global::Dorroza.Activation.Site.ActivationRequest? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_SystemId, value.SystemId);
            writer.WriteEndObject();
        }
        private JsonTypeInfo<global::Dorroza.Activation.Site.ActivationResult> Create_ActivationResult(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter(options, out JsonTypeInfo<global::Dorroza.Activation.Site.ActivationResult> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::Dorroza.Activation.Site.ActivationResult> objectInfo = new()
                {
                    ObjectCreator = static () => new global::Dorroza.Activation.Site.ActivationResult(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ActivationResultPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Activation.Site.ActivationResult).GetConstructor(InstanceMemberBindingFlags, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = ActivationResultSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::Dorroza.Activation.Site.ActivationResult>(options, objectInfo);
                jsonTypeInfo.NumberHandling = default;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
