/*
 * Supplies System.Text.Json metadata for two settings types within a partial serializer context:
 * property descriptions and a direct writer for Reason, and cached type info for ServiceItem.
 * ReasonPropInit describes six Reason properties, one read through NamedSetting and five through
 * Setting, each with typed getter and setter delegates the serializer uses to read and write
 * values. ReasonSerializeHandler writes those same six values straight to a Utf8JsonWriter, in the
 * same order, without consulting that metadata. The ServiceItem property caches what Options
 * resolves, and Create_ServiceItem builds ServiceItem metadata whose property list comes from
 * ServiceItemPropInit only when first needed.
 */
using Dorroza.Settings.Site;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Converters;
using System.Text.Json.Serialization.Metadata;

namespace Dorroza.Settings.Server
{
    internal partial class SerializationSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the property list for Reason; the array order here matches the order
        /// ReasonSerializeHandler writes, so adding a property means updating both places and the
        /// array size.
        /// </summary>
        private static JsonPropertyInfo[] ReasonPropInit(JsonSerializerOptions options)
        {
            // Six slots, one per described property; CreatePropertyInfo fills every index 0 to 5
            // below, so no slot is left null.
            var properties = new JsonPropertyInfo[6];

            // Name is reached by casting the Reason instance to NamedSetting, where the property
            // is declared; the other five are reached through Setting.
            var info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.NamedSetting),
                Converter = null,
                Getter = static (obj) => ((global::Dorroza.Settings.Site.NamedSetting)obj).Name,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.NamedSetting)obj).Name = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Name",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.NamedSetting).GetProperty("Name", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };

            // AttributeProviderFactory is a delegate, so the reflection lookup by name, instance
            // binding and exact property type runs only if attributes are actually requested.
            properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            // Marks Name as non-nullable for writing, so options that respect nullable annotations
            // reject a null Name on serialization.
            properties[0].IsGetNullable = false;
            // The matching rule for reading: with nullable annotations respected, a JSON null for
            // Name is rejected rather than stored.
            properties[0].IsSetNullable = false;

            // Change is a nullable Guid, so it can hold either a GUID or no value, and it carries
            // no nullability flags like Name does.
            var info1 = new JsonPropertyInfoValues<global::System.Guid?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static (obj) => ((global::Dorroza.Settings.Site.Setting)obj).Change,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Change = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Change",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Change", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(global::System.Guid?), global::System.Array.Empty<global::System.Type>(), null),
            };

            // No custom converter is set, so the serializer falls back to its own handling for
            // Guid?.
            properties[1] = JsonMetadataServices.CreatePropertyInfo<global::System.Guid?>(options, info1);

            // Disabled and Deleted are plain bools; a missing JSON property leaves whatever the
            // parameterless constructor set.
            var info2 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static (obj) => ((global::Dorroza.Settings.Site.Setting)obj).Disabled,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Disabled = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Disabled",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Disabled", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };

            // Stored at index 2, directly after Change, matching the write order.
            properties[2] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info2);

            var info3 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static (obj) => ((global::Dorroza.Settings.Site.Setting)obj).Deleted,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Deleted = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Deleted",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Deleted", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[3] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info3);

            // Number is an int with default NumberHandling, so it is read from and written as a
            // JSON number, not a quoted string.
            var info4 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static (obj) => ((global::Dorroza.Settings.Site.Setting)obj).Number,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Number = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Number",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Number", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[4] = JsonMetadataServices.CreatePropertyInfo<int>(options, info4);

            // Updated is a DateTimeOffset, which the serializer handles as ISO 8601 text including
            // the offset.
            var info5 = new JsonPropertyInfoValues<global::System.DateTimeOffset>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static (obj) => ((global::Dorroza.Settings.Site.Setting)obj).Updated,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Updated = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Updated",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Updated", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(global::System.DateTimeOffset), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[5] = JsonMetadataServices.CreatePropertyInfo<global::System.DateTimeOffset>(options, info5);

            // The caller takes ownership of this fresh array; a new one is built on every call.
            return properties;
        }

        /// <summary>
        /// Writes a Reason without metadata lookups, in the order Name, Change, Disabled, Deleted,
        /// Number, Updated, using the PropName_ fields as the JSON keys.
        /// </summary>
        private void ReasonSerializeHandler(Utf8JsonWriter writer, global::Dorroza.Settings.Site.Reason? value)
        {
            // A null Reason becomes a bare JSON null instead of an object, so readers must accept
            // null in this position.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // Name goes out as a JSON string; the casts let the writer reach members declared on
            // NamedSetting and Setting.
            writer.WriteString(PropName_Name, ((global::Dorroza.Settings.Site.NamedSetting)value).Name);
            // Change is written in two steps: the key first, then the value through the
            // NullableGuid type info, which emits either a GUID string or JSON null.
            writer.WritePropertyName(PropName_Change);
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::Dorroza.Settings.Site.Setting)value).Change, NullableGuid);
            writer.WriteBoolean(PropName_Disabled, ((global::Dorroza.Settings.Site.Setting)value).Disabled);
            writer.WriteBoolean(PropName_Deleted, ((global::Dorroza.Settings.Site.Setting)value).Deleted);
            // For example, Number 3 is written as the bare token 3.
            writer.WriteNumber(PropName_Number, ((global::Dorroza.Settings.Site.Setting)value).Number);
            // The DateTimeOffset overload of WriteString formats Updated as ISO 8601 text.
            writer.WriteString(PropName_Updated, ((global::Dorroza.Settings.Site.Setting)value).Updated);

            // Closes the object opened above; every path that passes the null check writes exactly
            // one start and one end.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Cached ServiceItem type info; the first access asks Options to resolve it, and later
        /// accesses return the stored instance.
        /// </summary>
        public JsonTypeInfo<global::Dorroza.Settings.Site.ServiceItem> ServiceItem
        {
            get
            {
                if (_ServiceItem != null)
                    return _ServiceItem;

                // The cast relies on Options returning typed info for ServiceItem; the result is
                // stored so the lookup does not repeat.
                return _ServiceItem = (JsonTypeInfo<global::Dorroza.Settings.Site.ServiceItem>)Options.GetTypeInfo(typeof(global::Dorroza.Settings.Site.ServiceItem));
            }
        }

        /// <summary>
        /// Returns ServiceItem metadata, either supplied by TryGetTypeInfoForRuntimeCustomConverter
        /// or built here from the parameterless constructor and ServiceItemPropInit.
        /// </summary>
        private JsonTypeInfo<global::Dorroza.Settings.Site.ServiceItem> Create_ServiceItem(JsonSerializerOptions options)
        {
            // Only when no type info comes back is object metadata constructed below; otherwise
            // the returned info is used unchanged.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Settings.Site.ServiceItem>(options, out JsonTypeInfo<global::Dorroza.Settings.Site.ServiceItem> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::Dorroza.Settings.Site.ServiceItem>
                {
                    // Deserialization creates an empty ServiceItem with the parameterless
                    // constructor and then assigns properties through their setters, since no
                    // parameterised constructor creator is given.
                    ObjectCreator = static () => new global::Dorroza.Settings.Site.ServiceItem(),
                    SerializeHandler = ServiceItemSerializeHandler,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ServiceItemPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.ServiceItem).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                };

                // The lambda above ignores its argument and captures options, so
                // ServiceItemPropInit receives the same options this metadata is created for.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::Dorroza.Settings.Site.ServiceItem>(options, objectInfo);
                // Default NumberHandling sets no type-level override for how numbers inside
                // ServiceItem are read or written.
                jsonTypeInfo.NumberHandling = default;
            }

            // Set on both branches, so any returned info, including one from the helper, names
            // this context as its resolver.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
