/*
 * Describes to System.Text.Json how to read and write DestinationPrintTrigger and DeviceSettings
 * objects, inside a serializer context that also acts as a type-info resolver.
 * DestinationPrintTriggerPropInit builds the property list with typed getters and setters, while
 * DestinationPrintTriggerSerializeHandler writes the same two properties straight to a
 * Utf8JsonWriter. Create_DeviceSettings builds the DeviceSettings contract unless a runtime custom
 * converter already supplies one, and it leaves property metadata to DeviceSettingsPropInit until
 * that metadata is needed. The DeviceSettings property fetches this contract through Options once
 * and caches it.
 */
#pragma warning disable

namespace Dorroza.Settings.Server
{
    using System;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    internal partial class SerializationSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        private static JsonPropertyInfo[] DestinationPrintTriggerPropInit(JsonSerializerOptions options)
        {
            // The array size must equal the number of descriptors filled in below, and their slot
            // order sets the property order, PrintTrigger first and then Step.
            var properties = new JsonPropertyInfo[2];

            // Converter is null, so the converter for PrintTrigger is looked up from the options
            // rather than fixed here.
            var info0 = new JsonPropertyInfoValues<global::Dorroza.Settings.Site.PrintTrigger>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.DestinationPrintTrigger),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.DestinationPrintTrigger)obj).PrintTrigger,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.DestinationPrintTrigger)obj).PrintTrigger = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "PrintTrigger",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Dorroza.Settings.Site.DestinationPrintTrigger).GetProperty("PrintTrigger", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::Dorroza.Settings.Site.PrintTrigger), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)!,
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            // NumberHandling is null here, so Step follows whatever number handling the options
            // specify.
            var info1 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.DestinationPrintTrigger),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.DestinationPrintTrigger)obj).Step,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.DestinationPrintTrigger)obj).Step = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Step",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Dorroza.Settings.Site.DestinationPrintTrigger).GetProperty("Step", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Int32), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)!,
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            return properties;
        }
        private void DestinationPrintTriggerSerializeHandler(Utf8JsonWriter writer, global::Dorroza.Settings.Site.DestinationPrintTrigger? value)
        {
            // A null instance becomes a JSON null and not an empty object.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // The property name must be written before its value. The value is then delegated to
            // the PrintTrigger type info, so that type's own converter or handler decides its JSON
            // form.
            writer.WritePropertyName(PropName_PrintTrigger);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.PrintTrigger, PrintTrigger);
            // Step is written last, which matches the metadata order. For Step = 3 the object ends
            // with "Step":3.
            writer.WriteNumber(PropName_Step, value.Step);

            writer.WriteEndObject();
        }
    
        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public JsonTypeInfo<global::Dorroza.Settings.Site.DeviceSettings> DeviceSettings
        {
            // The ??= operator keeps the first lookup. Concurrent first reads may each call
            // GetTypeInfo, and the last assignment is the one kept.
            get => _DeviceSettings ??= (JsonTypeInfo<global::Dorroza.Settings.Site.DeviceSettings>)Options.GetTypeInfo(typeof(global::Dorroza.Settings.Site.DeviceSettings));
        }

        private JsonTypeInfo<global::Dorroza.Settings.Site.DeviceSettings> Create_DeviceSettings(JsonSerializerOptions options)
        {
            // When this returns true, jsonTypeInfo already comes from a custom converter in the
            // options, and the object metadata below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Settings.Site.DeviceSettings>(options, out JsonTypeInfo<global::Dorroza.Settings.Site.DeviceSettings> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::Dorroza.Settings.Site.DeviceSettings>
                {
                    // Deserialization creates instances through the parameterless constructor,
                    // since no parameterized creator is given.
                    ObjectCreator = static () => new global::Dorroza.Settings.Site.DeviceSettings(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => DeviceSettingsPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.DeviceSettings).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = DeviceSettingsSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::Dorroza.Settings.Site.DeviceSettings>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            // This line runs on both branches, so either contract reports this context as its
            // resolver.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
