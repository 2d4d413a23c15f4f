/*
 * Supplies System.Text.Json source-generated metadata for PrintTemplate, PrintTrigger and
 * Priority, so these types serialize without runtime reflection over their members.
 * PrintTemplatePropInit describes the seven PrintTemplate properties, including those inherited
 * from NamedSetting and Setting, for reading and metadata use. PrintTemplateSerializeHandler
 * writes a PrintTemplate straight to a Utf8JsonWriter in the same property order. The PrintTrigger
 * and Priority properties cache a JsonTypeInfo resolved from Options, and each Create_ method
 * returns a runtime custom converter's info when one is available, otherwise it builds its own.
 */
#pragma warning disable CS9113 // Parameter is unread.

#nullable enable annotations

namespace Dorroza.Settings.Server;

using Site;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

/// <summary>
/// Source-generated JSON serialization context for all DTO types.
/// Eliminates reflection-based serialization and enables Native AOT compatibility.
/// </summary>
internal partial class SerializationSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
{
  /// <summary>
  /// Returns seven descriptors in a fixed order: Body from PrintTemplate, Name from NamedSetting,
  /// then five Setting members. This is the same order PrintTemplateSerializeHandler writes, so any
  /// added or removed property needs matching edits in both places and a new array size.
  /// </summary>
  private static JsonPropertyInfo[] PrintTemplatePropInit(JsonSerializerOptions options)
  {
    var properties = new JsonPropertyInfo[7];

    // Each getter and setter casts the boxed object to the declaring type. The setter's
    // null-forgiving operator only silences the compiler; a null value is still assigned if it
    // gets through.
    var info0 = new JsonPropertyInfoValues<string?>
    {
      IsProperty = true,
      IsPublic = true,
      IsVirtual = false,
      DeclaringType = typeof(PrintTemplate),
      Converter = null,
      Getter = static obj => ((PrintTemplate)obj).Body,
      Setter = static (obj, value) => ((PrintTemplate)obj).Body = value!,
      IgnoreCondition = default,
      HasJsonInclude = false,
      IsExtensionData = false,
      NumberHandling = default,
      PropertyName = "Body",
      JsonPropertyName = null,
      AttributeProviderFactory = static () => typeof(PrintTemplate).GetProperty("Body", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Type.EmptyTypes, null),
    };

    // Body is registered as a non-nullable string for both get and set, which the library can
    // enforce when the options respect nullable annotations.
    properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
    properties[0].IsGetNullable = false;
    properties[0].IsSetNullable = false;

    // Name belongs to NamedSetting, so the declaring type, the casts and the reflection lookup for
    // its attributes all use that base type rather than PrintTemplate.
    var info1 = new JsonPropertyInfoValues<string?>
    {
      IsProperty = true,
      IsPublic = true,
      IsVirtual = false,
      DeclaringType = typeof(NamedSetting),
      Converter = null,
      Getter = static obj => ((NamedSetting)obj).Name,
      Setter = static (obj, value) => ((NamedSetting)obj).Name = value!,
      IgnoreCondition = default,
      HasJsonInclude = false,
      IsExtensionData = false,
      NumberHandling = default,
      PropertyName = "Name",
      JsonPropertyName = null,
      AttributeProviderFactory = static () => typeof(NamedSetting).GetProperty("Name", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Type.EmptyTypes, null),
    };

    properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
    properties[1].IsGetNullable = false;
    properties[1].IsSetNullable = false;

    // Change is a nullable Guid, so unlike Body and Name no non-nullable flags are set after it is
    // created, and a JSON null is a valid value.
    var info2 = new JsonPropertyInfoValues<System.Guid?>
    {
      IsProperty = true,
      IsPublic = true,
      IsVirtual = false,
      DeclaringType = typeof(Setting),
      Converter = null,
      Getter = static obj => ((Setting)obj).Change,
      Setter = static (obj, value) => ((Setting)obj).Change = value,
      IgnoreCondition = default,
      HasJsonInclude = false,
      IsExtensionData = false,
      NumberHandling = default,
      PropertyName = "Change",
      JsonPropertyName = null,
      AttributeProviderFactory = static () => typeof(Setting).GetProperty("Change", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(System.Guid?), System.Type.EmptyTypes, null),
    };

    properties[2] = JsonMetadataServices.CreatePropertyInfo<System.Guid?>(options, info2);

    // Disabled and Deleted are plain bools; with no converter or ignore condition, they follow
    // whatever the options say.
    var info3 = new JsonPropertyInfoValues<bool>
    {
      IsProperty = true,
      IsPublic = true,
      IsVirtual = false,
      DeclaringType = typeof(Setting),
      Converter = null,
      Getter = static obj => ((Setting)obj).Disabled,
      Setter = static (obj, value) => ((Setting)obj).Disabled = value,
      IgnoreCondition = default,
      HasJsonInclude = false,
      IsExtensionData = false,
      NumberHandling = default,
      PropertyName = "Disabled",
      JsonPropertyName = null,
      AttributeProviderFactory = static () => typeof(Setting).GetProperty("Disabled", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), System.Type.EmptyTypes, null),
    };

    properties[3] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info3);

    var info4 = new JsonPropertyInfoValues<bool>
    {
      IsProperty = true,
      IsPublic = true,
      IsVirtual = false,
      DeclaringType = typeof(Setting),
      Converter = null,
      Getter = static obj => ((Setting)obj).Deleted,
      Setter = static (obj, value) => ((Setting)obj).Deleted = value,
      IgnoreCondition = default,
      HasJsonInclude = false,
      IsExtensionData = false,
      NumberHandling = default,
      PropertyName = "Deleted",
      JsonPropertyName = null,
      AttributeProviderFactory = static () => typeof(Setting).GetProperty("Deleted", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), System.Type.EmptyTypes, null),
    };

    properties[4] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info4);

    // NumberHandling is left at default, so whether Number may be read from or written as a quoted
    // string depends on the options passed in.
    var info5 = new JsonPropertyInfoValues<int>
    {
      IsProperty = true,
      IsPublic = true,
      IsVirtual = false,
      DeclaringType = typeof(Setting),
      Converter = null,
      Getter = static obj => ((Setting)obj).Number,
      Setter = static (obj, value) => ((Setting)obj).Number = value,
      IgnoreCondition = default,
      HasJsonInclude = false,
      IsExtensionData = false,
      NumberHandling = default,
      PropertyName = "Number",
      JsonPropertyName = null,
      AttributeProviderFactory = static () => typeof(Setting).GetProperty("Number", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(int), System.Type.EmptyTypes, null),
    };

    properties[5] = JsonMetadataServices.CreatePropertyInfo<int>(options, info5);

    var info6 = new JsonPropertyInfoValues<System.DateTimeOffset>
    {
      IsProperty = true,
      IsPublic = true,
      IsVirtual = false,
      DeclaringType = typeof(Setting),
      Converter = null,
      Getter = static obj => ((Setting)obj).Updated,
      Setter = static (obj, value) => ((Setting)obj).Updated = value,
      IgnoreCondition = default,
      HasJsonInclude = false,
      IsExtensionData = false,
      NumberHandling = default,
      PropertyName = "Updated",
      JsonPropertyName = null,
      AttributeProviderFactory = static () => typeof(Setting).GetProperty("Updated", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(System.DateTimeOffset), System.Type.EmptyTypes, null),
    };

    properties[6] = JsonMetadataServices.CreatePropertyInfo<System.DateTimeOffset>(options, info6);

    return properties;
  }

  /// <summary>
  /// A null template becomes a JSON null literal; otherwise the seven properties are written under
  /// the cached PropName_ names, in the order the descriptors list them.
  /// </summary>
  private void PrintTemplateSerializeHandler(Utf8JsonWriter writer, PrintTemplate? value)
  {
    if (value == null)
    {
      writer.WriteNullValue();
      return;
    }

    writer.WriteStartObject();
    writer.WriteString(PropName_Body, value.Body);
    // The casts reach the inherited NamedSetting and Setting members through their declaring
    // types, matching how the descriptors read them.
    writer.WriteString(PropName_Name, ((NamedSetting)value).Name);
    // Utf8JsonWriter has no direct writer for a nullable Guid, so the name is written first and
    // the value goes through the NullableGuid type info. That call writes null when Change has no
    // value.
    writer.WritePropertyName(PropName_Change);
    JsonSerializer.Serialize(writer, ((Setting)value).Change, NullableGuid);
    writer.WriteBoolean(PropName_Disabled, ((Setting)value).Disabled);
    writer.WriteBoolean(PropName_Deleted, ((Setting)value).Deleted);
    writer.WriteNumber(PropName_Number, ((Setting)value).Number);
    // The DateTimeOffset overload of WriteString emits an ISO 8601 text value, keeping the offset.
    writer.WriteString(PropName_Updated, ((Setting)value).Updated);
    writer.WriteEndObject();
  }

  /// <summary>
  /// Defines the source-generated JSON serialization for <see cref="PrintTrigger"/>.
  /// </summary>
  public JsonTypeInfo<PrintTrigger> PrintTrigger
  {
    get
    {
      // The first read resolves the info through Options and stores it in _PrintTrigger. Later
      // reads return the cached instance.
      return _PrintTrigger ??= (JsonTypeInfo<PrintTrigger>)Options.GetTypeInfo(typeof(PrintTrigger));
    }
  }

  private JsonTypeInfo<PrintTrigger> Create_PrintTrigger(JsonSerializerOptions options)
  {
    // A runtime custom converter for PrintTrigger takes precedence; only when none is found does
    // the context build its own value info.
    if (!TryGetTypeInfoForRuntimeCustomConverter<PrintTrigger>(options, out JsonTypeInfo<PrintTrigger> jsonTypeInfo))
    {
      // PrintTrigger is written and read as its enum member names rather than as numbers, through
      // a generic string enum converter.
      var converter = ExpandConverter(typeof(PrintTrigger), new JsonStringEnumConverter<PrintTrigger>(), options, true);
      jsonTypeInfo = JsonMetadataServices.CreateValueInfo<PrintTrigger>(options, converter);
    }

    // Set on both branches, so every returned info records this context as the resolver that
    // produced it.
    jsonTypeInfo.OriginatingResolver = this;
    return jsonTypeInfo;
  }

  /// <summary>
  /// Defines the source-generated JSON serialization for <see cref="Priority"/>.
  /// </summary>
  public JsonTypeInfo<Priority> Priority
  {
    get
    {
      return _Priority ??= (JsonTypeInfo<Priority>)Options.GetTypeInfo(typeof(Priority));
    }
  }

  /// <summary>
  /// Priority is described as an object with a public or non-public parameterless constructor. Its
  /// properties are described by PriorityPropInit, and it is written by PrioritySerializeHandler.
  /// </summary>
  private JsonTypeInfo<Priority> Create_Priority(JsonSerializerOptions options)
  {
    if (!TryGetTypeInfoForRuntimeCustomConverter<Priority>(options, out JsonTypeInfo<Priority> jsonTypeInfo))
    {
      // PropertyMetadataInitializer is a lambda, so PriorityPropInit only runs when the library
      // asks for property metadata. It uses the options captured from this call, not the lambda's
      // argument.
      var objectInfo = new JsonObjectInfoValues<Priority>
      {
        ObjectCreator = static () => new Priority(),
        ObjectWithParameterizedConstructorCreator = null,
        PropertyMetadataInitializer = _ => PriorityPropInit(options),
        ConstructorParameterMetadataInitializer = null,
        ConstructorAttributeProviderFactory = static () => typeof(Priority).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, System.Type.EmptyTypes, null),
        SerializeHandler = PrioritySerializeHandler,
      };

      jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<Priority>(options, objectInfo);
      // Default number handling leaves Priority's numeric members governed by the options rather
      // than by a type-level setting.
      jsonTypeInfo.NumberHandling = default;
    }

    jsonTypeInfo.OriginatingResolver = this;
    return jsonTypeInfo;
  }
}
