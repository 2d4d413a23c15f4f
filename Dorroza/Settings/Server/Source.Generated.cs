/*
 * Supplies System.Text.Json metadata for StationSummaryCounter, StatusFilterType and Step, so
 * these types can be read and written through this context without reflection-based discovery. The
 * public type-info properties cache what Options.GetTypeInfo returns, and the Create_ methods
 * build the metadata for a given options instance. Each Create_ method first lets a converter
 * registered in the options take over. Otherwise it builds a string-enum value info or an object
 * info, then stamps this context as the originating resolver. StationSummaryCounter gets both a
 * property list for general use and a hand-written serialize handler that writes its two numbers
 * directly.
 */
namespace Dorroza.Settings.Server
{
    internal partial class SerializationSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Returns exactly two entries, KeyIngredient at index 0 and Position at index 1, so the
        /// array length must change with any added or removed property. The getter and setter
        /// lambdas cast the boxed object, so an object of another type would throw
        /// InvalidCastException.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] StationSummaryCounterPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[2];

            // With JsonPropertyName null, the JSON name comes from PropertyName, with any naming
            // policy in the options applied to it. AttributeProviderFactory is a delegate, so its
            // reflection lookup runs only when it is invoked.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.StationSummaryCounter),
                Getter = static obj => ((global::Dorroza.Settings.Site.StationSummaryCounter)obj).KeyIngredient,
                Setter = static (obj, _value) => ((global::Dorroza.Settings.Site.StationSummaryCounter)obj).KeyIngredient = _value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "KeyIngredient",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.StationSummaryCounter).GetProperty("KeyIngredient", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // CreatePropertyInfo binds these values to the given options, so the result belongs to
            // that options instance.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            // Position follows the same pattern as KeyIngredient: a public, non-virtual int
            // property with both a getter and a setter.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.StationSummaryCounter),
                Getter = static obj => ((global::Dorroza.Settings.Site.StationSummaryCounter)obj).Position,
                Setter = static (obj, _value) => ((global::Dorroza.Settings.Site.StationSummaryCounter)obj).Position = _value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Position",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.StationSummaryCounter).GetProperty("Position", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);


            return properties;
        }

        // Intentionally not a static method because we create a delegate to it. Invoking delegates to instance
        // methods is almost as fast as virtual calls. Static methods need to go through a shuffle thunk.
        private void StationSummaryCounterSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Dorroza.Settings.Site.StationSummaryCounter? value)
        {
            // A null reference is written as the JSON literal null rather than as an empty object.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // For KeyIngredient 3 and Position 1, this writes {"KeyIngredient":3,"Position":1},
            // with the names taken from the PropName_ fields rather than computed per call.
            writer.WriteStartObject();
            writer.WriteNumber(PropName_KeyIngredient, value.KeyIngredient);
            writer.WriteNumber(PropName_Position, value.Position);

            writer.WriteEndObject();
        }

        /// <summary>
        /// The ??= caches the first result in _StatusFilterType, so later reads skip the lookup
        /// through Options.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.StatusFilterType> StatusFilterType
        {
            get => _StatusFilterType ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.StatusFilterType>)Options.GetTypeInfo(typeof(global::Dorroza.Settings.Site.StatusFilterType));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.StatusFilterType> Create_StatusFilterType(global::System.Text.Json.JsonSerializerOptions options)
        {
            // A converter registered for the type in the options takes precedence over the
            // metadata built below.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Settings.Site.StatusFilterType>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.StatusFilterType>? jsonTypeInfo))
            {
                // JsonStringEnumConverter makes enum values read and write as their member names
                // instead of their integer values.
                global::System.Text.Json.Serialization.JsonConverter converter = ExpandConverter(typeof(global::Dorroza.Settings.Site.StatusFilterType), new global::System.Text.Json.Serialization.JsonStringEnumConverter<global::Dorroza.Settings.Site.StatusFilterType>(), options, true);
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::Dorroza.Settings.Site.StatusFilterType>(options, converter);
            }

            // Marks this context as the source of the type info, whichever branch produced it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.Step> Step
        {
            // Caches in _Step the same way StatusFilterType is cached.
            get => _Step ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.Step>)Options.GetTypeInfo(typeof(global::Dorroza.Settings.Site.Step));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.Step> Create_Step(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Settings.Site.Step>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.Step>? jsonTypeInfo))
            {
                // Deserialization uses the parameterless constructor and then assigns properties.
                // With no parameterized constructor and no constructor-parameter metadata, every
                // value must come in through a property setter.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Dorroza.Settings.Site.Step> objectInfo = new()
                {
                    ObjectCreator = () => new global::Dorroza.Settings.Site.Step(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => StepPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Step).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = StepSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::Dorroza.Settings.Site.Step>(options, objectInfo);
                // The default setting adds no type-level number-handling override, so the options'
                // own NumberHandling applies to Step's properties.
                jsonTypeInfo.NumberHandling = default;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
