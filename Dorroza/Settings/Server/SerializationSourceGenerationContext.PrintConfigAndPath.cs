/*
 * Supplies System.Text.Json metadata and a direct writer for PrintConfig and Path inside this
 * serializer context. The PrintConfig property resolves its type info through the context options
 * once and caches it. Resolving calls Create_PrintConfig, which either accepts type info from
 * TryGetTypeInfoForRuntimeCustomConverter or builds object metadata from a parameterless creator,
 * the PrintConfigPropInit property list and PrintConfigSerializeHandler. PathPropInit describes
 * the seven Path properties in a fixed order, including those declared on NamedSetting and
 * Setting. PathSerializeHandler writes the same seven values in that same order straight to a
 * Utf8JsonWriter.
 */
using Dorroza.Device;
using Dorroza.Device.Services;
using Dorroza.PrinterConfiguration;
using Dorroza.Logging;
using Dorroza.Messaging;
using Dorroza;
using Dorroza.Upgrade.Device;
using Dorroza.Persistence.Device;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace Dorroza.Settings.Server;

internal partial class SerializationSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext
{
    /// <summary>
    /// Defines the source generated JSON serialization contract metadata for a given type.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.PrintConfig> PrintConfig
    {
        // The first read asks Options for the PrintConfig type info and stores it in _PrintConfig,
        // and later reads return that stored instance. The cast is needed because GetTypeInfo
        // returns the non-generic JsonTypeInfo.
        get => _PrintConfig ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.PrintConfig>)Options.GetTypeInfo(typeof(global::Dorroza.Settings.Site.PrintConfig));
    }

    /// <summary>
    /// Builds the PrintConfig type info for the given options. Only the property list is deferred:
    /// PropertyMetadataInitializer runs PrintConfigPropInit when the properties are first needed,
    /// not while this method runs.
    /// </summary>
    private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.PrintConfig> Create_PrintConfig(global::System.Text.Json.JsonSerializerOptions options)
    {
        // If the helper yields type info through its out parameter, that instance is used as is
        // and the object metadata below is never built. Either way, the resolver is stamped
        // afterwards.
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Settings.Site.PrintConfig>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.PrintConfig> jsonTypeInfo))
        {
            // ObjectCreator uses the parameterless constructor when deserializing.
            // ConstructorAttributeProviderFactory looks up that same empty-parameter constructor
            // by reflection, public or not, so its attributes can be read on demand.
            // SerializeHandler supplies PrintConfigSerializeHandler as the direct writing path.
            global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Dorroza.Settings.Site.PrintConfig> objectInfo = new()
            {
                ObjectCreator = static () => new global::Dorroza.Settings.Site.PrintConfig(),
                PropertyMetadataInitializer = _ => PrintConfigPropInit(options),
                ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.PrintConfig).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                SerializeHandler = PrintConfigSerializeHandler
            };

            jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            // Null leaves number handling to whatever the options specify instead of overriding it
            // for this type.
            jsonTypeInfo.NumberHandling = null;
        }

        // Records this context as the resolver that produced the info, on both the converter
        // branch and the built branch.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Returns the seven Path property descriptors at indexes 0 to 6, in the same order
    /// PathSerializeHandler writes them: Steps, Name, Change, Disabled, Deleted, Number, Updated.
    /// Adding a property to Path means growing the array and keeping both lists in step.
    /// </summary>
    private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] PathPropInit(global::System.Text.Json.JsonSerializerOptions options)
    {
        // The length must equal the number of infoN entries assigned below, because storing an
        // extra property past the end throws IndexOutOfRangeException.
        global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[7];

        // Steps is the only property here declared on Path itself. The getter and setter cast the
        // boxed object to Path, and the attribute factory finds the property by its name and its
        // exact type, List<int>.
        var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<int>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Dorroza.Settings.Site.Path),
            Converter = null,
            Getter = static obj => ((global::Dorroza.Settings.Site.Path)obj).Steps,
            Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Path)obj).Steps = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Steps",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Path).GetProperty("Steps", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Collections.Generic.List<int>), global::System.Array.Empty<global::System.Type>(), modifiers: null)
        };

        properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);
        // Marking Steps non-nullable for both get and set means that, when the options respect
        // nullable annotations, a null list is rejected during serializing or deserializing
        // instead of passing through.
        properties[0].IsGetNullable = false;
        properties[0].IsSetNullable = false;

        // Name is declared on NamedSetting, so its accessors cast to that type. Just below, it is
        // also marked non-nullable on both sides, like Steps.
        var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Dorroza.Settings.Site.NamedSetting),
            Converter = null,
            Getter = static obj => ((global::Dorroza.Settings.Site.NamedSetting)obj).Name,
            Setter = static (obj, value) => ((global::Dorroza.Settings.Site.NamedSetting)obj).Name = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Name",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.NamedSetting).GetProperty("Name", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null)
        };

        properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);
        properties[1].IsGetNullable = false;
        properties[1].IsSetNullable = false;

        // Change is a nullable Guid declared on Setting. Unlike Steps and Name, its nullability
        // flags keep their defaults, so a null Change is accepted as JSON null.
        var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<global::System.Guid>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
            Converter = null,
            Getter = static obj => ((global::Dorroza.Settings.Site.Setting)obj).Change,
            Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Change = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Change",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Change", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Nullable<global::System.Guid>), global::System.Array.Empty<global::System.Type>(), modifiers: null)
        };

        properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

        // Disabled and Deleted are plain bools declared on Setting, so both always hold a value
        // and are given no nullability flags.
        var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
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
            AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Disabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null)
        };

        properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

        var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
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
            AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Deleted", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null)
        };

        properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);

        // Number is an int with NumberHandling null, so it follows the options' number handling,
        // for example whether a quoted "7" is accepted on read.
        var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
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
            AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Number", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(int), global::System.Array.Empty<global::System.Type>(), modifiers: null)
        };

        properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);

        // Updated is a DateTimeOffset declared on Setting. Its Converter is null, so the converter
        // is resolved from the options.
        var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTimeOffset>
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
            AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Updated", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.DateTimeOffset), global::System.Array.Empty<global::System.Type>(), modifiers: null)
        };

        properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info6);

        return properties;
    }

    /// <summary>
    /// Writes a Path as one JSON object directly to the writer, using property names held in the
    /// PropName_ fields. The order of the writes below fixes the order of keys in the output.
    /// </summary>
    private void PathSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Dorroza.Settings.Site.Path? value)
    {
        // A null Path becomes the JSON null literal, not an empty object.
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();

        // The Steps value is delegated to ListInt32SerializeHandler, so a list holding 3 and 5 is
        // emitted by that handler as this property's value.
        writer.WritePropertyName(PropName_Steps);
        ListInt32SerializeHandler(writer, value.Steps);
        // The casts reach members declared on the base types. A null Name is written as JSON null
        // by WriteString.
        writer.WriteString(PropName_Name, ((global::Dorroza.Settings.Site.NamedSetting)value).Name);
        writer.WritePropertyName(PropName_Change);
        // Change is written through JsonSerializer with the NullableGuid type info, so an unset
        // Guid produces null and a set one produces its serialized form.
        global::System.Text.Json.JsonSerializer.Serialize(writer, ((global::Dorroza.Settings.Site.Setting)value).Change, NullableGuid);
        writer.WriteBoolean(PropName_Disabled, ((global::Dorroza.Settings.Site.Setting)value).Disabled);
        writer.WriteBoolean(PropName_Deleted, ((global::Dorroza.Settings.Site.Setting)value).Deleted);
        // WriteNumber emits Number as an unquoted JSON number, so 7 appears as 7 rather than "7".
        writer.WriteNumber(PropName_Number, ((global::Dorroza.Settings.Site.Setting)value).Number);
        // WriteString formats the DateTimeOffset as an ISO 8601 string that includes its offset.
        writer.WriteString(PropName_Updated, ((global::Dorroza.Settings.Site.Setting)value).Updated);
        // This closes the object opened by WriteStartObject, which completes this Path value on
        // the writer.
        writer.WriteEndObject();
    }
}
