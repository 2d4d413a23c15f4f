using Dorroza.Settings.Site;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
namespace Dorroza.Settings.Server
{
    internal partial class SerializationSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        private static JsonPropertyInfo[] PriorityPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[10];
            var info0 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Priority),
                Converter = null,
                Getter = static obj => ((Priority)obj).LateThreshold,
                Setter = static (obj, value) => ((Priority)obj).LateThreshold = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LateThreshold",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Priority).GetProperty("LateThreshold", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            var info1 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Priority),
                Converter = null,
                Getter = static obj => ((Priority)obj).Rank,
                Setter = static (obj, value) => ((Priority)obj).Rank = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Rank",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Priority).GetProperty("Rank", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null),
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            var info2 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Priority),
                Converter = null,
                Getter = static obj => ((Priority)obj).TargetThreshold,
                Setter = static (obj, value) => ((Priority)obj).TargetThreshold = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TargetThreshold",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Priority).GetProperty("TargetThreshold", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null),
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            var info3 = new JsonPropertyInfoValues<int?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Priority),
                Converter = null,
                Getter = static obj => ((Priority)obj).EarlyThreshold,
                Setter = static (obj, value) => ((Priority)obj).EarlyThreshold = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "EarlyThreshold",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Priority).GetProperty("EarlyThreshold", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int?), Array.Empty<Type>(), null),
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);
            var info4 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(NamedSetting),
                Converter = null,
                Getter = static obj => ((NamedSetting)obj).Name,
                Setter = static (obj, value) => ((NamedSetting)obj).Name = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Name",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(NamedSetting).GetProperty("Name", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null),
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);
            properties[4].IsGetNullable = false;
            properties[4].IsSetNullable = false;
            var info5 = new JsonPropertyInfoValues<Guid?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Setting),
                Converter = null,
                Getter = static obj => ((Setting)obj).Change,
                Setter = static (obj, value) => ((Setting)obj).Change = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Change",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Setting).GetProperty("Change", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(Guid?), Array.Empty<Type>(), null),
            };
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);
            var info6 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Setting),
                Converter = null,
                Getter = static obj => ((Setting)obj).Disabled,
                Setter = static (obj, value) => ((Setting)obj).Disabled = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Disabled",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Setting).GetProperty("Disabled", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null),
            };
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);
            var info7 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Setting),
                Converter = null,
                Getter = static obj => ((Setting)obj).Deleted,
                Setter = static (obj, value) => ((Setting)obj).Deleted = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Deleted",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Setting).GetProperty("Deleted", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null),
            };
            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);
            var info8 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Setting),
                Converter = null,
                Getter = static obj => ((Setting)obj).Number,
                Setter = static (obj, value) => ((Setting)obj).Number = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Number",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Setting).GetProperty("Number", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null),
            };
            properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info8);
            var info9 = new JsonPropertyInfoValues<DateTimeOffset>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Setting),
                Converter = null,
                Getter = static obj => ((Setting)obj).Updated,
                Setter = static (obj, value) => ((Setting)obj).Updated = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Updated",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Setting).GetProperty("Updated", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(DateTimeOffset), Array.Empty<Type>(), null),
            };
            properties[9] = JsonMetadataServices.CreatePropertyInfo(options, info9);
            return properties;
        }

        private void PrioritySerializeHandler(Utf8JsonWriter writer, Priority value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WriteNumber(PropName_LateThreshold, value.LateThreshold);
            writer.WriteNumber(PropName_Rank, value.Rank);
            writer.WriteNumber(PropName_TargetThreshold, value.TargetThreshold);
            writer.WritePropertyName(PropName_EarlyThreshold);
            JsonSerializer.Serialize(writer, value.EarlyThreshold, NullableInt32);
            writer.WriteString(PropName_Name, ((Dorroza.Settings.Site.NamedSetting)value).Name);
            writer.WritePropertyName(PropName_Change);
            JsonSerializer.Serialize(writer, ((Dorroza.Settings.Site.Setting)value).Change, NullableGuid);
            writer.WriteBoolean(PropName_Disabled, ((Dorroza.Settings.Site.Setting)value).Disabled);
            writer.WriteBoolean(PropName_Deleted, ((Dorroza.Settings.Site.Setting)value).Deleted);
            writer.WriteNumber(PropName_Number, ((Dorroza.Settings.Site.Setting)value).Number);
            writer.WriteString(PropName_Updated, ((Dorroza.Settings.Site.Setting)value).Updated);
            writer.WriteEndObject();
        }

        public JsonTypeInfo<Reason> Reason => _Reason ??= (JsonTypeInfo<Reason>)Options.GetTypeInfo(typeof(Reason));

        private JsonTypeInfo<Reason> Create_Reason(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<Reason>(options, out JsonTypeInfo<Reason> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<Reason>
                {
                    ObjectCreator = static () => new Reason(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ReasonPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(Reason).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, System.Type.EmptyTypes),
                    SerializeHandler = ReasonSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
