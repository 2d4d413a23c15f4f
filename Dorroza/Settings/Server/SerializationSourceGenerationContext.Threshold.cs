/*
 * Supplies System.Text.Json source-generated metadata and fast-path writers for several settings
 * types, so they can be serialized without reflection-built converters. SystemSettings and
 * Threshold each have a handler that writes one JSON object in a fixed property order, using the
 * PropName_ names shared across the partial class. Threshold and Workflow each have a cached
 * public JsonTypeInfo property that resolves through Options.GetTypeInfo, which reaches the
 * matching Create_ factory. The factory either uses a custom converter registered in the options
 * or assembles object metadata. For Threshold, that metadata's property table is built lazily by
 * ThresholdPropInit and its fast path is ThresholdSerializeHandler.
 */
namespace Dorroza.Settings.Server;

using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Dorroza.Settings.Site;

partial class SerializationSourceGenerationContext : JsonSerializerContext {
  /// <summary>
  /// A null instance becomes the JSON literal null, and nothing else is written. Otherwise one
  /// object is produced, with members in exactly the order of the calls below. Bool members and
  /// Number are written directly. The nullable int members go through JsonSerializer.Serialize with
  /// the NullableInt32 metadata, so a missing value is still emitted as a null property rather than
  /// being dropped.
  /// </summary>
  private void SystemSettingsSerializeHandler(Utf8JsonWriter writer, SystemSettings? value) {
    if (value == null) {
      writer.WriteNullValue();
      return;
    }
    writer.WriteStartObject();
    writer.WritePropertyName(PropName_AdvanceOrderThreshold);
    // WriteNumber cannot take an int? value, so the value is routed through the NullableInt32
    // metadata. An empty value writes "AdvanceOrderThreshold":null, and a value of 30 writes 30.
    JsonSerializer.Serialize(writer, value.AdvanceOrderThreshold, NullableInt32);
    writer.WritePropertyName(PropName_DefaultWorkflow);
    JsonSerializer.Serialize(writer, value.DefaultWorkflow, NullableInt32);
    writer.WriteBoolean(PropName_GuestExperience, value.GuestExperience);
    writer.WriteBoolean(PropName_FulfillmentBatchVisible, value.FulfillmentBatchVisible);
    writer.WriteBoolean(PropName_ItemTimingVisible, value.ItemTimingVisible);
    writer.WriteBoolean(PropName_OrderTimingVisible, value.OrderTimingVisible);
    writer.WriteBoolean(PropName_RejectItemVisible, value.RejectItemVisible);
    writer.WriteBoolean(PropName_DynamicDurations, value.DynamicDurations);
    writer.WritePropertyName(PropName_StaleOrderThreshold);
    JsonSerializer.Serialize(writer, value.StaleOrderThreshold, NullableInt32);
    writer.WritePropertyName(PropName_FailedOrderPrinter);
    JsonSerializer.Serialize(writer, value.FailedOrderPrinter, NullableInt32);
    writer.WritePropertyName(PropName_FailedOrderPrintTemplate);
    JsonSerializer.Serialize(writer, value.FailedOrderPrintTemplate, NullableInt32);
    writer.WritePropertyName(PropName_FailedOrderItemPrintTemplate);
    JsonSerializer.Serialize(writer, value.FailedOrderItemPrintTemplate, NullableInt32);
    writer.WritePropertyName(PropName_Change);
    // Change is a Guid?, so it uses the NullableGuid metadata. This writes either a quoted GUID
    // string or null.
    JsonSerializer.Serialize(writer, value.Change, NullableGuid);
    writer.WriteBoolean(PropName_Disabled, value.Disabled);
    writer.WriteBoolean(PropName_Deleted, value.Deleted);
    writer.WriteNumber(PropName_Number, value.Number);
    // Writing a DateTimeOffset with WriteString produces an ISO 8601 text value, not a number.
    writer.WriteString(PropName_Updated, value.Updated);
    writer.WriteEndObject();
  }

  /// <summary>
  /// The first read asks Options for the metadata and stores it in _Threshold. Later reads return
  /// the stored instance without consulting Options again.
  /// </summary>
  public JsonTypeInfo<Threshold> Threshold => _Threshold ?? (_Threshold = (JsonTypeInfo<Threshold>)Options.GetTypeInfo(typeof(Threshold)));

  private JsonTypeInfo<Threshold> Create_Threshold(JsonSerializerOptions options)
  {
      // When the options already carry a converter that handles Threshold, the type info comes
      // from that converter and the object metadata below is never built. OriginatingResolver is
      // set in both cases.
      if (!TryGetTypeInfoForRuntimeCustomConverter<Threshold>(options, out JsonTypeInfo<Threshold> jsonTypeInfo))
      {
          // Instances are created through the parameterless constructor. The property table is not
          // built here: the initializer lambda captures options and runs ThresholdPropInit only
          // when the serializer first needs the properties.
          JsonObjectInfoValues<Threshold> objectInfo = new JsonObjectInfoValues<Threshold>
          {
              ObjectCreator = static () => new Threshold(),
              ObjectWithParameterizedConstructorCreator = null,
              PropertyMetadataInitializer = (_) => ThresholdPropInit(options),
              ConstructorParameterMetadataInitializer = null,
              ConstructorAttributeProviderFactory = static () => typeof(Threshold).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
              SerializeHandler = ThresholdSerializeHandler
          };

          jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
          // A null NumberHandling sets no type-level override, so number handling falls back to
          // what the options specify.
          jsonTypeInfo.NumberHandling = null;
      }

      // Records this context as the resolver that produced the metadata.
      jsonTypeInfo.OriginatingResolver = this;
      return jsonTypeInfo;
  }

  /// <summary>
  /// Builds the seven property descriptors that the serializer uses for Threshold. Value is
  /// declared on Threshold, Name on NamedSetting, and the remaining five on Setting. Each getter
  /// and setter casts the incoming object to its declaring type, so a Threshold instance must be
  /// usable as all three. The PropertyName strings are the JSON names, since JsonPropertyName is
  /// null throughout.
  /// </summary>
  private static JsonPropertyInfo[] ThresholdPropInit(JsonSerializerOptions options)
  {
      // The array size has to equal the number of descriptors filled in below, slots 0 through 6.
      // Adding or removing a property means changing this count as well.
      var properties = new JsonPropertyInfo[7];

      var info0 = new JsonPropertyInfoValues<global::System.TimeSpan>
      {
          // Value is a non-nullable TimeSpan. No custom converter is set, so the converter for
          // TimeSpan is taken from the options.
          IsProperty = true,
          IsPublic = true,
          IsVirtual = false,
          DeclaringType = typeof(global::Dorroza.Settings.Site.Threshold),
          Converter = null,
          Getter = static (obj) => ((global::Dorroza.Settings.Site.Threshold)obj).Value,
          Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Threshold)obj).Value = value!,
          IgnoreCondition = null,
          HasJsonInclude = false,
          IsExtensionData = false,
          NumberHandling = null,
          PropertyName = "Value",
          JsonPropertyName = null,
          AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Threshold).GetProperty("Value", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.TimeSpan), global::System.Array.Empty<global::System.Type>(), modifiers: null),
      };
      properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

      var info1 = new JsonPropertyInfoValues<string?>
      {
          IsProperty = true,
          IsPublic = true,
          IsVirtual = false,
          DeclaringType = typeof(global::Dorroza.Settings.Site.NamedSetting),
          Converter = null,
          Getter = static (obj) => ((global::Dorroza.Settings.Site.NamedSetting)obj).Name,
          Setter = static (obj, value) => ((global::Dorroza.Settings.Site.NamedSetting)obj).Name = value!,
          IgnoreCondition = null,
          HasJsonInclude = false,
          IsExtensionData = false,
          NumberHandling = null,
          PropertyName = "Name",
          JsonPropertyName = null,
          AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.NamedSetting).GetProperty("Name", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
      };
      properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
      // These two flags mark Name as non-nullable on both read and write. Serializer settings that
      // enforce nullable annotations can then reject a null Name instead of passing it through.
      properties[1].IsGetNullable = false;
      properties[1].IsSetNullable = false;

      var info2 = new JsonPropertyInfoValues<global::System.Guid?>
      {
          // Change keeps the nullable Guid type here. This lets a JSON null map to an empty value
          // rather than failing.
          IsProperty = true,
          IsPublic = true,
          IsVirtual = false,
          DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
          Converter = null,
          Getter = static (obj) => ((global::Dorroza.Settings.Site.Setting)obj).Change,
          Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Change = value!,
          IgnoreCondition = null,
          HasJsonInclude = false,
          IsExtensionData = false,
          NumberHandling = null,
          PropertyName = "Change",
          JsonPropertyName = null,
          AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Change", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Guid?), global::System.Array.Empty<global::System.Type>(), modifiers: null),
      };
      properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

      var info3 = new JsonPropertyInfoValues<bool>
      {
          IsProperty = true,
          IsPublic = true,
          IsVirtual = false,
          DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
          Converter = null,
          Getter = static (obj) => ((global::Dorroza.Settings.Site.Setting)obj).Disabled,
          Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Disabled = value!,
          IgnoreCondition = null,
          HasJsonInclude = false,
          IsExtensionData = false,
          NumberHandling = null,
          PropertyName = "Disabled",
          JsonPropertyName = null,
          AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Disabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
      };
      properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

      var info4 = new JsonPropertyInfoValues<bool>
      {
          IsProperty = true,
          IsPublic = true,
          IsVirtual = false,
          DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
          Converter = null,
          Getter = static (obj) => ((global::Dorroza.Settings.Site.Setting)obj).Deleted,
          Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Deleted = value!,
          IgnoreCondition = null,
          HasJsonInclude = false,
          IsExtensionData = false,
          NumberHandling = null,
          PropertyName = "Deleted",
          JsonPropertyName = null,
          AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Deleted", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
      };
      properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

      var info5 = new JsonPropertyInfoValues<int>
      {
          IsProperty = true,
          IsPublic = true,
          IsVirtual = false,
          DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
          Converter = null,
          Getter = static (obj) => ((global::Dorroza.Settings.Site.Setting)obj).Number,
          Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Number = value!,
          IgnoreCondition = null,
          HasJsonInclude = false,
          IsExtensionData = false,
          NumberHandling = null,
          PropertyName = "Number",
          JsonPropertyName = null,
          AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Number", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int), global::System.Array.Empty<global::System.Type>(), modifiers: null),
      };
      properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);

      var info6 = new JsonPropertyInfoValues<global::System.DateTimeOffset>
      {
          // Updated is a DateTimeOffset read from and written to the Setting part of the object,
          // matching the WriteString call in the handler.
          IsProperty = true,
          IsPublic = true,
          IsVirtual = false,
          DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
          Converter = null,
          Getter = static (obj) => ((global::Dorroza.Settings.Site.Setting)obj).Updated,
          Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Updated = value!,
          IgnoreCondition = null,
          HasJsonInclude = false,
          IsExtensionData = false,
          NumberHandling = null,
          PropertyName = "Updated",
          JsonPropertyName = null,
          AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Updated", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.DateTimeOffset), global::System.Array.Empty<global::System.Type>(), modifiers: null),
      };
      properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);

      return properties;
  }private void ThresholdSerializeHandler(Utf8JsonWriter writer, Threshold? value) {
    if (value == null) {
      writer.WriteNullValue();
      return;
    }
    writer.WriteStartObject();
    writer.WritePropertyName(PropName_Value);
    // Value goes through the TimeSpan metadata, which writes a quoted constant-format string. For
    // example, a threshold of five minutes is written as "00:05:00".
    JsonSerializer.Serialize(writer, value.Value, TimeSpan);
    writer.WriteString(PropName_Name, ((NamedSetting)value).Name);
    writer.WritePropertyName(PropName_Change);
    JsonSerializer.Serialize(writer, value.Change, NullableGuid);
    writer.WriteBoolean(PropName_Disabled, value.Disabled);
    writer.WriteBoolean(PropName_Deleted, value.Deleted);
    // Number is a plain int and is written directly as a JSON number, for example "Number":3.
    writer.WriteNumber(PropName_Number, value.Number);
    writer.WriteString(PropName_Updated, value.Updated);
    writer.WriteEndObject();
  }

  /// <summary>
  /// Same caching pattern as Threshold: the first read resolves through Options and fills
  /// _Workflow, and later reads reuse that instance.
  /// </summary>
  public JsonTypeInfo<Workflow> Workflow => _Workflow ?? (_Workflow = (JsonTypeInfo<Workflow>)Options.GetTypeInfo(typeof(Workflow)));

  private JsonTypeInfo<Workflow> Create_Workflow(JsonSerializerOptions options)
  {
      // Follows the same steps as Create_Threshold. A custom converter for Workflow in the options
      // takes precedence; otherwise object metadata is built from a parameterless constructor.
      if (!TryGetTypeInfoForRuntimeCustomConverter<Workflow>(options, out JsonTypeInfo<Workflow> jsonTypeInfo))
      {
          JsonObjectInfoValues<Workflow> objectInfo = new JsonObjectInfoValues<Workflow>
          {
              ObjectCreator = static () => new Workflow(),
              ObjectWithParameterizedConstructorCreator = null,
              PropertyMetadataInitializer = (_) => WorkflowPropInit(options),
              ConstructorParameterMetadataInitializer = null,
              ConstructorAttributeProviderFactory = static () => typeof(Workflow).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
              SerializeHandler = WorkflowSerializeHandler
          };

          jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
          // A null NumberHandling again means no type-level override, so the options' number
          // handling applies to Workflow.
          jsonTypeInfo.NumberHandling = null;
      }

      // Marks this context as the origin of the Workflow metadata, as the Threshold factory does,
      // before the metadata is returned.
      jsonTypeInfo.OriginatingResolver = this;
      return jsonTypeInfo;
  }
}
