/*
 * Supplies System.Text.Json with precomputed metadata and write logic for the site settings types,
 * so it does not have to discover their members at runtime. The public properties IPAddressType,
 * IPEndpoint and Item each fetch a JsonTypeInfo from Options once and cache it in a backing field.
 * The matching Create_ methods build that info when the options ask this context for it, and they
 * first let a converter registered on the options at runtime take precedence. Object metadata
 * pairs a parameterless constructor with a property initializer that lists getters and setters,
 * including members declared on the NamedSetting and Setting base types.
 * IntegrationSerializeHandler writes an Integration straight to the writer, handing nested values
 * to other type infos and list handlers of this same context.
 */
using Dorroza.Settings.Site;
using System.Runtime.CompilerServices;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Converters;
using System.Text.Json.Serialization.Metadata;

namespace Dorroza.Settings.Server
{
    internal partial class SerializationSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Writes an Integration member by member in a fixed order: its own properties first, then
        /// Name from NamedSetting, then the five Setting members. The base-type members are reached
        /// by casting value, so a member hidden by a same-named one on a derived type is still the
        /// base member that gets written.
        /// </summary>
        private void IntegrationSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Dorroza.Settings.Site.Integration? value)
        {
            // A null Integration becomes a JSON null rather than an empty object, and the early
            // return keeps any property from being written after it.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_Application, value.Application);
            // Enums have no dedicated writer call, so the name is written first and the value is
            // then serialized through this context's ChannelLimitType info, which applies whatever
            // converter that info carries.
            writer.WritePropertyName(PropName_ChannelLimitType);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.ChannelLimitType, ChannelLimitType);
            writer.WritePropertyName(PropName_Channels);
            // Channels and Destinations share ListInt32SerializeHandler, and each call writes the
            // array value for the property name written just before it.
            ListInt32SerializeHandler(writer, value.Channels);
            writer.WritePropertyName(PropName_Destinations);
            ListInt32SerializeHandler(writer, value.Destinations);
            // WriteBoolean writes the name and the value in one call, so it needs no separate
            // WritePropertyName step like the nested values above.
            writer.WriteBoolean(PropName_LimitedByDestination, value.LimitedByDestination);
            writer.WritePropertyName(PropName_SystemApplicationType);
            // The NullableSystemApplicationType info handles the nullable enum, so a missing value
            // is written as JSON null instead of a default member.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.SystemApplicationType, NullableSystemApplicationType);
            // Utf8JsonWriter.WriteString writes JSON null when the string is null, so
            // SystemApplicationSettings, WebhookUrl and Name never fail on a null value and never
            // fall back to an empty string.
            writer.WriteString(PropName_SystemApplicationSettings, value.SystemApplicationSettings);
            writer.WriteString(PropName_WebhookUrl, value.WebhookUrl);
            writer.WriteString(PropName_Name, ((global::Dorroza.Settings.Site.NamedSetting)value).Name);
            writer.WritePropertyName(PropName_Change);
            // Change is a Guid?, and the NullableGuid info writes it as a GUID string or as null.
            global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::Dorroza.Settings.Site.Setting)value).Change, NullableGuid);
            writer.WriteBoolean(PropName_Disabled, ((global::Dorroza.Settings.Site.Setting)value).Disabled);
            writer.WriteBoolean(PropName_Deleted, ((global::Dorroza.Settings.Site.Setting)value).Deleted);
            writer.WriteNumber(PropName_Number, ((global::Dorroza.Settings.Site.Setting)value).Number);
            // WriteString with a DateTimeOffset writes ISO 8601 text and keeps the offset. For
            // example, an Updated value with a +02:00 offset stays +02:00 and is not converted to
            // UTC.
            writer.WriteString(PropName_Updated, ((global::Dorroza.Settings.Site.Setting)value).Updated);
            // Closes the object opened above. A handler that returned between the two calls would
            // leave the writer inside an unfinished object.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Resolves through Options.GetTypeInfo rather than calling Create_IPAddressType directly,
        /// so any resolver set on the options is respected. The first result is cached in
        /// _IPAddressType by ??=, and later reads skip the lookup.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.IPAddressType> IPAddressType
        {
            get => _IPAddressType ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.IPAddressType>)Options.GetTypeInfo(typeof(global::Dorroza.Settings.Site.IPAddressType));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.IPAddressType> Create_IPAddressType(global::System.Text.Json.JsonSerializerOptions options)
        {
            // If the options hold a converter for IPAddressType that was added at runtime, the
            // info built around it is used and the string enum converter below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Settings.Site.IPAddressType>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.IPAddressType> jsonTypeInfo))
            {
                // JsonStringEnumConverter makes IPAddressType values read and write as their
                // member names instead of their numbers. It is passed through ExpandConverter
                // together with the options before CreateValueInfo wraps it.
                global::System.Text.Json.Serialization.JsonConverter converter = ExpandConverter(typeof(global::Dorroza.Settings.Site.IPAddressType), new global::System.Text.Json.Serialization.JsonStringEnumConverter<global::Dorroza.Settings.Site.IPAddressType>(), options, true);
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::Dorroza.Settings.Site.IPAddressType>(options, converter);
            }
            // Set on both branches so that the info returned from a runtime converter is also
            // marked as coming from this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.IPEndpoint> IPEndpoint
        {
            get => _IPEndpoint ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.IPEndpoint>)Options.GetTypeInfo(typeof(global::Dorroza.Settings.Site.IPEndpoint));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.IPEndpoint> Create_IPEndpoint(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Settings.Site.IPEndpoint>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.IPEndpoint> jsonTypeInfo))
            {
                // Deserialization creates an IPEndpoint through its parameterless constructor and
                // then assigns each property through the setters from IPEndpointPropInit. No
                // parameterized constructor is involved. SerializeHandler is null, so writing also
                // goes through that property metadata rather than through a dedicated write
                // method.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Dorroza.Settings.Site.IPEndpoint> objectInfo = new()
                {
                    ObjectCreator = static () => new global::Dorroza.Settings.Site.IPEndpoint(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => IPEndpointPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.IPEndpoint).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = null
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::Dorroza.Settings.Site.IPEndpoint>(options, objectInfo);
                // A null NumberHandling leaves number handling for IPEndpoint to the options
                // instead of fixing it at the type level.
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] IPEndpointPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The array holds nine entries: Type, IPAddress and Port from IPEndpoint, Name from
            // NamedSetting, then Change, Disabled, Deleted, Number and Updated from Setting.
            // Without ordering attributes, this array order is also the order in which the
            // properties appear in written JSON.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[9];

            // Converter is null, so Type falls back to the IPAddressType info from the options,
            // which is the string enum converter unless a runtime converter replaces it.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::Dorroza.Settings.Site.IPAddressType>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.IPEndpoint),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.IPEndpoint)obj).Type,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.IPEndpoint)obj).Type = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Type",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.IPEndpoint).GetProperty("Type", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::Dorroza.Settings.Site.IPAddressType), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::Dorroza.Settings.Site.IPAddressType>(options, info0);

            // Unlike the other properties, IPAddress sets its converter at property level.
            // IPAddressJsonConverter is passed through ExpandConverter and cast to
            // JsonConverter<IPAddress> before CreatePropertyInfo receives it.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Net.IPAddress>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.IPEndpoint),
                Converter = (global::System.Text.Json.Serialization.JsonConverter<global::System.Net.IPAddress>)ExpandConverter(typeof(global::System.Net.IPAddress), new global::Dorroza.Json.IPAddressJsonConverter(), options, true),
                Getter = static obj => ((global::Dorroza.Settings.Site.IPEndpoint)obj).IPAddress,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.IPEndpoint)obj).IPAddress = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IPAddress",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.IPEndpoint).GetProperty("IPAddress", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Net.IPAddress), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Net.IPAddress>(options, info1);

            // Port is int?, so an endpoint can round-trip with no port, written as null, while 0
            // stays a distinct value.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int?>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.IPEndpoint),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.IPEndpoint)obj).Port,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.IPEndpoint)obj).Port = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Port",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.IPEndpoint).GetProperty("Port", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int?), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int?>(options, info2);

            // DeclaringType, the getter cast and the reflection lookup all name NamedSetting,
            // because Name lives on that base type and not on IPEndpoint.
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.NamedSetting),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.NamedSetting)obj).Name,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.NamedSetting)obj).Name = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Name",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.NamedSetting).GetProperty("Name", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info3);
            // Marks Name as non-nullable for both reading and writing. When the options respect
            // nullable annotations, a null Name raises a JsonException in either direction, while
            // IPAddress and the other strings get no such check.
            properties[3].IsGetNullable = false;
            properties[3].IsSetNullable = false;

            // Change and the four entries after it are declared on Setting, and they are read
            // through a Setting cast just as IntegrationSerializeHandler does.
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Guid?>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.Setting)obj).Change,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Change = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Change",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Change", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Guid?), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Guid?>(options, info4);

            // Disabled and Deleted are plain bool properties, so a JSON null cannot be read into
            // them.
            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.Setting)obj).Disabled,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Disabled = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Disabled",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Disabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info5);

            var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.Setting)obj).Deleted,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Deleted = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Deleted",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Deleted", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info6);

            // Number is a plain int with no number handling of its own, so a quoted number such as
            // "5" is accepted only if the options allow reading numbers from strings.
            var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.Setting)obj).Number,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Number = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Number",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Number", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info7);

            // Updated is a non-nullable DateTimeOffset, read and written with its offset as ISO
            // 8601 text by the default converter.
            var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTimeOffset>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.Setting)obj).Updated,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Updated = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Updated",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Updated", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.DateTimeOffset), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.DateTimeOffset>(options, info8);

            // The serializer calls this through PropertyMetadataInitializer when it first needs
            // the properties, not each time an IPEndpoint is serialized.
            return properties;
        }

        /// <summary>
        /// Cached the same way as IPAddressType and IPEndpoint: the first read asks Options for the
        /// info, and later reads return _Item.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.Item> Item
        {
            get => _Item ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.Item>)Options.GetTypeInfo(typeof(global::Dorroza.Settings.Site.Item));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.Item> Create_Item(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Settings.Site.Item>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.Item> jsonTypeInfo))
            {
                // Same construction pattern as IPEndpoint, but here SerializeHandler points at
                // ItemSerializeHandler, so writing an Item can take that direct path when the
                // options allow. Reading still relies on the constructor and on the metadata built
                // by ItemPropInit.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Dorroza.Settings.Site.Item> objectInfo = new()
                {
                    ObjectCreator = static () => new global::Dorroza.Settings.Site.Item(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ItemPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Item).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = ItemSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::Dorroza.Settings.Site.Item>(options, objectInfo);
                // As with IPEndpoint, a null NumberHandling leaves number handling for Item to the
                // options.
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
