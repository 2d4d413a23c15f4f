#pragma warning disable CS0162
#pragma warning disable CS0219
#pragma warning disable CS1591
#pragma warning disable IDE0059
#pragma warning disable SYSLIB1037
#nullable disable annotations // Disable nullable reference type attributes to reduce generated code noise.
#nullable disable warnings // Disable warnings which might arise from annotation mismatches.

namespace Dorroza.Device.Services.Server
{
    using global::System;
    using global::System.Buffers;
    using global::System.Collections;
    using global::System.Collections.Frozen;
    using global::System.Collections.Generic;
    using global::System.Globalization;
    using global::System.IO;
    using global::System.Net.Http;
    using global::System.Reflection;
    using global::System.Security.Claims;
    using global::System.Text.Encodings.Web;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;
    using global::Dorroza.Authentication.Site;
    using global::Dorroza.Diagnostic.Site;
    using global::Dorroza.Integrations.Site;
    using global::Dorroza.Site;
    using global::Dorroza.Webhooks;
    using global::Microsoft.AspNetCore.Http;
    using global::Microsoft.Extensions.Primitives;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Text.Json.SourceGeneration", "10.0.14.21808")]
    [JsonSourceGenerationOptions(UseStringEnumConverter = true)]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::Dorroza.Authentication.Site.Device>))]
    [JsonSerializable(typeof(global::Dorroza.Integrations.Site.Application[]))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::System.Guid>))]
    [JsonSerializable(typeof(global::RecordIdAndUpdated[]))]
    [JsonSerializable(typeof(global::Dorroza.Diagnostic.Site.InitiateUploadResponse))]
    [JsonSerializable(typeof(global::Dorroza.Diagnostic.Site.InitiateUploadRequest))]
    [JsonSerializable(typeof(global::Dorroza.Diagnostic.Site.UploadPartRequest))]
    [JsonSerializable(typeof(global::System.Net.Http.MultipartFormDataContent))]
    [JsonSerializable(typeof(global::Dorroza.Diagnostic.Site.CompleteUploadRequest))]
    [JsonSerializable(typeof(global::Dorroza.Diagnostic.Site.AbortUploadRequest))]
    [JsonSerializable(typeof(global::Dorroza.Site.SiteInfo))]
    internal partial class SerializationSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        private JsonTypeInfo<bool> _Boolean;
        private JsonTypeInfo<global::Dorroza.Authentication.Site.Device> _Device;
        private JsonTypeInfo<global::Dorroza.Diagnostic.Site.AbortUploadRequest> _AbortUploadRequest;
        private JsonTypeInfo<global::Dorroza.Diagnostic.Site.CompleteUploadRequest> _CompleteUploadRequest;
        private JsonTypeInfo<global::Dorroza.Diagnostic.Site.InitiateUploadRequest> _InitiateUploadRequest;
        private JsonTypeInfo<global::Dorroza.Diagnostic.Site.InitiateUploadResponse> _InitiateUploadResponse;
        private JsonTypeInfo<global::Dorroza.Diagnostic.Site.UploadPartRequest> _UploadPartRequest;
        private JsonTypeInfo<global::Dorroza.Integrations.Site.ApiAccessMode> _ApiAccessMode;
        private JsonTypeInfo<global::Dorroza.Integrations.Site.Application> _Application;
        private JsonTypeInfo<global::Dorroza.Integrations.Site.Application[]> _ApplicationArray;
        private JsonTypeInfo<global::Dorroza.Integrations.Site.ServicePermission> _ServicePermission;
        private JsonTypeInfo<global::Dorroza.Integrations.Site.ServicePermission[]> _ServicePermissionArray;
        private JsonTypeInfo<global::Dorroza.Integrations.Site.WebhookDeliveryMode> _WebhookDeliveryMode;
        private JsonTypeInfo<global::RecordIdAndUpdated> _RecordIdAndUpdated;
        private JsonTypeInfo<global::RecordIdAndUpdated[]> _RecordIdAndUpdatedArray;
        private JsonTypeInfo<global::Dorroza.Site.SiteInfo> _SiteInfo;
        private JsonTypeInfo<global::Dorroza.Webhooks.WebhookTrigger> _WebhookTrigger;
        private JsonTypeInfo<global::Dorroza.Webhooks.WebhookTrigger[]> _WebhookTriggerArray;
        private JsonTypeInfo<global::Microsoft.AspNetCore.Http.IFormFile> _IFormFile;
        private JsonTypeInfo<global::Microsoft.AspNetCore.Http.IHeaderDictionary> _IHeaderDictionary;
        private JsonTypeInfo<global::Microsoft.Extensions.Primitives.StringValues> _StringValues;
        private JsonTypeInfo<global::System.Collections.Generic.IEnumerable<string>> _IEnumerableString;
        private JsonTypeInfo<global::System.Collections.Generic.KeyValuePair<string, global::System.Collections.Generic.IEnumerable<string>>> _KeyValuePairStringIEnumerableString;
        private JsonTypeInfo<global::System.Collections.Generic.List<global::Dorroza.Authentication.Site.Device>> _ListDevice;
        private JsonTypeInfo<global::System.Collections.Generic.List<global::System.Guid>> _ListGuid;
        private JsonTypeInfo<global::System.DateTimeOffset> _DateTimeOffset;
        private JsonTypeInfo<global::System.DateTimeOffset?> _NullableDateTimeOffset;
        private JsonTypeInfo<global::System.Guid> _Guid;
        private JsonTypeInfo<global::System.Net.Http.Headers.HttpContentHeaders> _HttpContentHeaders;
        private JsonTypeInfo<global::System.Net.Http.HttpContent> _HttpContent;
        private JsonTypeInfo<global::System.Net.Http.MultipartFormDataContent> _MultipartFormDataContent;
        private JsonTypeInfo<int> _Int32;
        private JsonTypeInfo<long> _Int64;
        private JsonTypeInfo<string> _String;

        private const BindingFlags InstanceMemberBindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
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

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public JsonTypeInfo<global::Dorroza.Authentication.Site.Device> Device
        {
            get => _Device ??= (JsonTypeInfo<global::Dorroza.Authentication.Site.Device>)Options.GetTypeInfo(typeof(global::Dorroza.Authentication.Site.Device));
        }

        private JsonTypeInfo<global::Dorroza.Authentication.Site.Device> Create_Device(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Authentication.Site.Device>(options, out JsonTypeInfo<global::Dorroza.Authentication.Site.Device> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::Dorroza.Authentication.Site.Device> objectInfo = new JsonObjectInfoValues<global::Dorroza.Authentication.Site.Device>
                {
                    ObjectCreator = static () => new global::Dorroza.Authentication.Site.Device(),
                    PropertyMetadataInitializer = _ => DevicePropInit(options),
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Authentication.Site.Device).GetConstructor(InstanceMemberBindingFlags, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = DeviceSerializeHandler,
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::Dorroza.Authentication.Site.Device>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static JsonPropertyInfo[] DevicePropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[4];

            var info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Authentication.Site.Device),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Authentication.Site.Device)obj).AuthCode,
                Setter = static (obj, value) => ((global::Dorroza.Authentication.Site.Device)obj).AuthCode = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AuthCode",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Authentication.Site.Device).GetProperty("AuthCode", InstanceMemberBindingFlags, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            var info1 = new JsonPropertyInfoValues<global::System.DateTimeOffset?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Authentication.Site.Device),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Authentication.Site.Device)obj).Deleted,
                Setter = static (obj, value) => ((global::Dorroza.Authentication.Site.Device)obj).Deleted = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Deleted",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Authentication.Site.Device).GetProperty("Deleted", InstanceMemberBindingFlags, binder: null, returnType: typeof(global::System.DateTimeOffset?), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo<global::System.DateTimeOffset?>(options, info1);

            var info2 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Authentication.Site.Device),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Authentication.Site.Device)obj).Number,
                Setter = static (obj, value) => ((global::Dorroza.Authentication.Site.Device)obj).Number = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Number",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Authentication.Site.Device).GetProperty("Number", InstanceMemberBindingFlags, binder: null, returnType: typeof(int), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo<int>(options, info2);

            var info3 = new JsonPropertyInfoValues<global::System.DateTimeOffset>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Authentication.Site.Device),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Authentication.Site.Device)obj).Updated,
                Setter = static (obj, value) => ((global::Dorroza.Authentication.Site.Device)obj).Updated = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Updated",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Authentication.Site.Device).GetProperty("Updated", InstanceMemberBindingFlags, binder: null, returnType: typeof(global::System.DateTimeOffset), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo<global::System.DateTimeOffset>(options, info3);

            return properties;
        }

        private void DeviceSerializeHandler(Utf8JsonWriter writer, global::Dorroza.Authentication.Site.Device? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_AuthCode, value.AuthCode);
            writer.WritePropertyName(PropName_Deleted);
            JsonSerializer.Serialize(writer, value.Deleted, NullableDateTimeOffset);
            writer.WriteNumber(PropName_Number, value.Number);
            writer.WriteString(PropName_Updated, value.Updated);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public JsonTypeInfo<global::Dorroza.Diagnostic.Site.AbortUploadRequest> AbortUploadRequest
        {
            get => _AbortUploadRequest ??= (JsonTypeInfo<global::Dorroza.Diagnostic.Site.AbortUploadRequest>)Options.GetTypeInfo(typeof(global::Dorroza.Diagnostic.Site.AbortUploadRequest));
        }

        private JsonTypeInfo<global::Dorroza.Diagnostic.Site.AbortUploadRequest> Create_AbortUploadRequest(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Diagnostic.Site.AbortUploadRequest>(options, out JsonTypeInfo<global::Dorroza.Diagnostic.Site.AbortUploadRequest> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::Dorroza.Diagnostic.Site.AbortUploadRequest> objectInfo = new JsonObjectInfoValues<global::Dorroza.Diagnostic.Site.AbortUploadRequest>
                {
                    ObjectCreator = static () => new global::Dorroza.Diagnostic.Site.AbortUploadRequest(),
                    PropertyMetadataInitializer = _ => AbortUploadRequestPropInit(options),
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Diagnostic.Site.AbortUploadRequest).GetConstructor(InstanceMemberBindingFlags, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = AbortUploadRequestSerializeHandler,
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::Dorroza.Diagnostic.Site.AbortUploadRequest>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static JsonPropertyInfo[] AbortUploadRequestPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[3];

            var info0 = new JsonPropertyInfoValues<global::System.Guid>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Diagnostic.Site.AbortUploadRequest),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Diagnostic.Site.AbortUploadRequest)obj).UploadId,
                Setter = static (obj, value) => ((global::Dorroza.Diagnostic.Site.AbortUploadRequest)obj).UploadId = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "UploadId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Diagnostic.Site.AbortUploadRequest).GetProperty("UploadId", InstanceMemberBindingFlags, binder: null, returnType: typeof(global::System.Guid), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo<global::System.Guid>(options, info0);

            var info1 = new JsonPropertyInfoValues<global::System.Guid>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Diagnostic.Site.BaseUploadRequest),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Diagnostic.Site.BaseUploadRequest)obj).Site,
                Setter = static (obj, value) => ((global::Dorroza.Diagnostic.Site.BaseUploadRequest)obj).Site = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Site",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Diagnostic.Site.BaseUploadRequest).GetProperty("Site", InstanceMemberBindingFlags, binder: null, returnType: typeof(global::System.Guid), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo<global::System.Guid>(options, info1);

            var info2 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Diagnostic.Site.BaseUploadRequest),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Diagnostic.Site.BaseUploadRequest)obj).DeviceNumber,
                Setter = static (obj, value) => ((global::Dorroza.Diagnostic.Site.BaseUploadRequest)obj).DeviceNumber = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DeviceNumber",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Diagnostic.Site.BaseUploadRequest).GetProperty("DeviceNumber", InstanceMemberBindingFlags, binder: null, returnType: typeof(int), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo<int>(options, info2);

            return properties;
        }

        private void AbortUploadRequestSerializeHandler(Utf8JsonWriter writer, global::Dorroza.Diagnostic.Site.AbortUploadRequest? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_UploadId, value.UploadId);
            writer.WriteString(PropName_Site, ((global::Dorroza.Diagnostic.Site.BaseUploadRequest)value).Site);
            writer.WriteNumber(PropName_DeviceNumber, ((global::Dorroza.Diagnostic.Site.BaseUploadRequest)value).DeviceNumber);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public JsonTypeInfo<global::Dorroza.Diagnostic.Site.CompleteUploadRequest> CompleteUploadRequest
        {
            get => _CompleteUploadRequest ??= (JsonTypeInfo<global::Dorroza.Diagnostic.Site.CompleteUploadRequest>)Options.GetTypeInfo(typeof(global::Dorroza.Diagnostic.Site.CompleteUploadRequest));
        }

        private JsonTypeInfo<global::Dorroza.Diagnostic.Site.CompleteUploadRequest> Create_CompleteUploadRequest(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Diagnostic.Site.CompleteUploadRequest>(options, out JsonTypeInfo<global::Dorroza.Diagnostic.Site.CompleteUploadRequest> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::Dorroza.Diagnostic.Site.CompleteUploadRequest> objectInfo = new JsonObjectInfoValues<global::Dorroza.Diagnostic.Site.CompleteUploadRequest>
                {
                    ObjectCreator = static () => new global::Dorroza.Diagnostic.Site.CompleteUploadRequest(),
                    PropertyMetadataInitializer = _ => CompleteUploadRequestPropInit(options),
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Diagnostic.Site.CompleteUploadRequest).GetConstructor(InstanceMemberBindingFlags, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = CompleteUploadRequestSerializeHandler,
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::Dorroza.Diagnostic.Site.CompleteUploadRequest>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
