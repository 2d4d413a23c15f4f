/*
 * Supplies System.Text.Json metadata for Printer and PrinterProfile. PrinterPropInit builds ten
 * property descriptors for Printer, covering its own properties and those it inherits from
 * NamedSetting and Setting. PrinterSerializeHandler writes a Printer straight to a Utf8JsonWriter,
 * in the same property order as those descriptors. The PrinterProfile accessor caches type info it
 * fetches from the options. Create_PrinterProfile builds that type info, unless a runtime custom
 * converter already provides it, and marks this context as its originating resolver.
 */
#pragma warning disable CS0162 // Unreachable code
#pragma warning disable CS0219 // Variable assigned but never used
#pragma warning disable CS8603 // Possible null reference return.
#nullable disable

namespace Dorroza.Settings.Server
{
    using global::Dorroza.PrinterConfiguration;
    using global::Dorroza.Settings.Site;
    using System;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    internal partial class SerializationSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Returns the descriptors in a fixed order: Type, Profile, IPEndpoint and Device from
        /// Printer, then Name from NamedSetting, then Change, Disabled, Deleted, Number and Updated
        /// from Setting. The array index of each entry decides where that property falls in
        /// metadata-driven serialization.
        /// </summary>
        private static JsonPropertyInfo[] PrinterPropInit(JsonSerializerOptions options)
        {
            // The size of 10 must equal the number of infoN blocks below. Adding an eleventh
            // property without enlarging the array throws IndexOutOfRangeException when the
            // descriptors are first built.
            var properties = new JsonPropertyInfo[10];

            // Type is the PrinterType value. Converter is left null, so the converter registered
            // in the options for PrinterType decides how it appears in JSON.
            var info0 = new JsonPropertyInfoValues<global::Dorroza.Settings.Site.PrinterType>
            {
                // The getter and setter use Unsafe.As, which reinterprets the object with no type
                // check. The instance passed in must really be a Printer or a subclass; any other
                // object would be misread instead of raising InvalidCastException.
                // AttributeProviderFactory looks the property up by reflection only when
                // attributes are asked for, matching name, type and no index parameters.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Printer),
                Converter = null,
                Getter = static obj => global::System.Runtime.CompilerServices.Unsafe.As<global::Dorroza.Settings.Site.Printer>(obj).Type,
                Setter = static (obj, value) => global::System.Runtime.CompilerServices.Unsafe.As<global::Dorroza.Settings.Site.Printer>(obj).Type = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Type",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Printer).GetProperty("Type", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::Dorroza.Settings.Site.PrinterType), global::System.Array.Empty<global::System.Type>(), null)
            };
            // CreatePropertyInfo ties the values to these options, so the descriptor picks up the
            // options' naming policy, converters and ignore rules.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            // Profile is an int?, so JSON null round-trips as a missing value. IgnoreCondition is
            // null, so whether a null Profile is skipped follows the options.
            var info1 = new JsonPropertyInfoValues<global::System.Nullable<int>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Printer),
                Converter = null,
                Getter = static obj => global::System.Runtime.CompilerServices.Unsafe.As<global::Dorroza.Settings.Site.Printer>(obj).Profile,
                Setter = static (obj, value) => global::System.Runtime.CompilerServices.Unsafe.As<global::Dorroza.Settings.Site.Printer>(obj).Profile = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Profile",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Printer).GetProperty("Profile", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.Nullable<int>), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            // IPEndpoint is declared as an int?, not an address type, so the JSON holds a bare
            // integer or null here.
            var info2 = new JsonPropertyInfoValues<global::System.Nullable<int>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Printer),
                Converter = null,
                Getter = static obj => global::System.Runtime.CompilerServices.Unsafe.As<global::Dorroza.Settings.Site.Printer>(obj).IPEndpoint,
                Setter = static (obj, value) => global::System.Runtime.CompilerServices.Unsafe.As<global::Dorroza.Settings.Site.Printer>(obj).IPEndpoint = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IPEndpoint",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Printer).GetProperty("IPEndpoint", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.Nullable<int>), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            // Device is a non-nullable int and always has a value; a JSON null for it cannot be
            // stored.
            var info3 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Printer),
                Converter = null,
                Getter = static obj => global::System.Runtime.CompilerServices.Unsafe.As<global::Dorroza.Settings.Site.Printer>(obj).Device,
                Setter = static (obj, value) => global::System.Runtime.CompilerServices.Unsafe.As<global::Dorroza.Settings.Site.Printer>(obj).Device = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Device",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Printer).GetProperty("Device", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            // Name is declared on NamedSetting, so DeclaringType and the Unsafe.As target are that
            // base class rather than Printer.
            var info4 = new JsonPropertyInfoValues<global::System.String>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.NamedSetting),
                Converter = null,
                Getter = static obj => global::System.Runtime.CompilerServices.Unsafe.As<global::Dorroza.Settings.Site.NamedSetting>(obj).Name,
                Setter = static (obj, value) => global::System.Runtime.CompilerServices.Unsafe.As<global::Dorroza.Settings.Site.NamedSetting>(obj).Name = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Name",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.NamedSetting).GetProperty("Name", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.String), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);
            // Marking Name as non-nullable for get and set only has an effect when the options
            // respect nullable annotations. In that case, writing a null Name or reading a JSON
            // null into it raises JsonException instead of passing null through.
            properties[4].IsGetNullable = false;
            properties[4].IsSetNullable = false;

            // Change and the four properties after it come from Setting. The getters reinterpret
            // the object as Setting, which holds for a Printer because it derives from that class.
            var info5 = new JsonPropertyInfoValues<global::System.Nullable<global::System.Guid>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static obj => global::System.Runtime.CompilerServices.Unsafe.As<global::Dorroza.Settings.Site.Setting>(obj).Change,
                Setter = static (obj, value) => global::System.Runtime.CompilerServices.Unsafe.As<global::Dorroza.Settings.Site.Setting>(obj).Change = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Change",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Change", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.Nullable<global::System.Guid>), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);

            // Disabled and Deleted are both plain booleans, so a missing JSON value leaves
            // whatever the constructed object already holds.
            var info6 = new JsonPropertyInfoValues<global::System.Boolean>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static obj => global::System.Runtime.CompilerServices.Unsafe.As<global::Dorroza.Settings.Site.Setting>(obj).Disabled,
                Setter = static (obj, value) => global::System.Runtime.CompilerServices.Unsafe.As<global::Dorroza.Settings.Site.Setting>(obj).Disabled = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Disabled",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Disabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.Boolean), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);

            var info7 = new JsonPropertyInfoValues<global::System.Boolean>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static obj => global::System.Runtime.CompilerServices.Unsafe.As<global::Dorroza.Settings.Site.Setting>(obj).Deleted,
                Setter = static (obj, value) => global::System.Runtime.CompilerServices.Unsafe.As<global::Dorroza.Settings.Site.Setting>(obj).Deleted = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Deleted",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Deleted", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.Boolean), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);

            // Number is a non-nullable Int32; NumberHandling null means quoted numbers are
            // accepted only if the options allow them.
            var info8 = new JsonPropertyInfoValues<global::System.Int32>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static obj => global::System.Runtime.CompilerServices.Unsafe.As<global::Dorroza.Settings.Site.Setting>(obj).Number,
                Setter = static (obj, value) => global::System.Runtime.CompilerServices.Unsafe.As<global::Dorroza.Settings.Site.Setting>(obj).Number = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Number",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Number", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.Int32), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info8);

            // Updated is a DateTimeOffset. The options' converter for that type reads and writes
            // it as an ISO 8601 string, keeping the offset.
            var info9 = new JsonPropertyInfoValues<global::System.DateTimeOffset>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static obj => global::System.Runtime.CompilerServices.Unsafe.As<global::Dorroza.Settings.Site.Setting>(obj).Updated,
                Setter = static (obj, value) => global::System.Runtime.CompilerServices.Unsafe.As<global::Dorroza.Settings.Site.Setting>(obj).Updated = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Updated",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Updated", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.DateTimeOffset), global::System.Array.Empty<global::System.Type>(), null)
            };
            properties[9] = JsonMetadataServices.CreatePropertyInfo(options, info9);

            // The caller receives the array as built; entries are not reordered or deduplicated
            // here.
            return properties;
        }

        /// <summary>
        /// Writes a Printer without going through the property descriptors, emitting every one of
        /// the ten properties in a fixed order. Ignore conditions, naming policies and custom
        /// converters from the options therefore do not reach the values written directly with
        /// WriteNumber, WriteString or WriteBoolean. Property names come from the PropName_
        /// members.
        /// </summary>
        private void PrinterSerializeHandler(Utf8JsonWriter writer, global::Dorroza.Settings.Site.Printer value)
        {
            // A null Printer becomes the JSON literal null rather than an empty object.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // WriteStartObject must be matched by WriteEndObject below, or the writer is left with
            // an unclosed object.
            writer.WriteStartObject();

            // The enum goes through the PrinterType type info, so that info's converter decides
            // whether it is written as a number or as a name.
            writer.WritePropertyName(PropName_Type);
            JsonSerializer.Serialize(writer, value.Type, PrinterType);
            writer.WritePropertyName(PropName_Profile);
            // The nullable ints are routed through NullableInt32 because WriteNumber cannot take
            // null. A null Profile or IPEndpoint is still written as "Profile": null rather than
            // being omitted.
            JsonSerializer.Serialize(writer, value.Profile, NullableInt32);
            writer.WritePropertyName(PropName_IPEndpoint);
            JsonSerializer.Serialize(writer, value.IPEndpoint, NullableInt32);
            // Device is a plain int and is written straight as a JSON number; for example, 3 gives
            // "Device": 3.
            writer.WriteNumber(PropName_Device, value.Device);
            // The cast to NamedSetting is an upcast and cannot fail; it selects the Name defined
            // on that base class. When Name is null, WriteString writes a JSON null, and the
            // non-nullable flag above is not consulted on this path.
            writer.WriteString(PropName_Name, ((global::Dorroza.Settings.Site.NamedSetting)value).Name);
            writer.WritePropertyName(PropName_Change);
            // Change goes through NullableGuid, so a null Guid becomes JSON null and a value
            // becomes a quoted GUID string.
            JsonSerializer.Serialize(writer, ((global::Dorroza.Settings.Site.Setting)value).Change, NullableGuid);
            // Disabled and Deleted are written as true or false literals, and both are always
            // present in the output.
            writer.WriteBoolean(PropName_Disabled, ((global::Dorroza.Settings.Site.Setting)value).Disabled);
            writer.WriteBoolean(PropName_Deleted, ((global::Dorroza.Settings.Site.Setting)value).Deleted);
            // Number is written as a JSON integer, taken from the Setting base through the same
            // kind of upcast.
            writer.WriteNumber(PropName_Number, ((global::Dorroza.Settings.Site.Setting)value).Number);
            // WriteString formats the DateTimeOffset in round-trip ISO 8601 form, including its
            // offset.
            writer.WriteString(PropName_Updated, ((global::Dorroza.Settings.Site.Setting)value).Updated);

            writer.WriteEndObject();
        }

        /// <summary>
        /// The first read asks the options for PrinterProfile type info and stores it in
        /// _PrinterProfile; later reads reuse it. Two threads reading it at the same moment may
        /// both call GetTypeInfo, and the later assignment is the one kept.
        /// </summary>
        public JsonTypeInfo<global::Dorroza.Settings.Site.PrinterProfile> PrinterProfile
        {
            get => _PrinterProfile ??= (JsonTypeInfo<global::Dorroza.Settings.Site.PrinterProfile>)Options.GetTypeInfo(typeof(global::Dorroza.Settings.Site.PrinterProfile));
        }
        /// <summary>
        /// Builds PrinterProfile type info for the given options. It first lets a runtime custom
        /// converter take over; only when none applies does it describe the object itself.
        /// </summary>
        private JsonTypeInfo<global::Dorroza.Settings.Site.PrinterProfile> Create_PrinterProfile(JsonSerializerOptions options)
        {
            // When the options carry a custom converter for PrinterProfile, the type info from
            // that converter is used as it is. The object metadata below is then never built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Settings.Site.PrinterProfile>(options, out JsonTypeInfo<global::Dorroza.Settings.Site.PrinterProfile> jsonTypeInfo))
            {
                // PrinterProfile is created through its parameterless constructor and then filled
                // property by property. It has no constructor-parameter metadata.
                var objectInfo = new JsonObjectInfoValues<global::Dorroza.Settings.Site.PrinterProfile>
                {
                    ObjectCreator = static () => new global::Dorroza.Settings.Site.PrinterProfile(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => PrinterProfilePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.PrinterProfile).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = PrinterProfileSerializeHandler
                };

                // CreateObjectInfo defers the PrinterProfilePropInit call through
                // PropertyMetadataInitializer. The lambda ignores its own argument and uses the
                // options captured from this method. PrinterProfileSerializeHandler is the
                // direct-write path.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::Dorroza.Settings.Site.PrinterProfile>(options, objectInfo);
                // A null NumberHandling leaves number handling to the options, such as whether
                // numbers written as strings are accepted.
                jsonTypeInfo.NumberHandling = null;
            }

            // Set on both branches, so even converter-based type info records this context as the
            // resolver that produced it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
