/*
 * Supplies System.Text.Json contracts for the settings request and result types. Each Create_
 * method keeps a type info returned by the runtime-converter check. Otherwise it assembles one
 * from property, constructor and writer metadata. In both cases it records this context as the
 * resolver. The public properties hand out those contracts and cache each in a backing field after
 * the first Options.GetTypeInfo lookup. Writing nests from the outside in: a SettingsRequest
 * writes its Types through the SettingRequest array writer, which calls the single SettingRequest
 * writer for each element, while SettingResult elements are written through a contract built
 * around SettingResultConverter.
 */
#pragma warning disable CS0162
#pragma warning disable CS0219
#pragma warning disable CS8601
#pragma warning disable CS8714
#pragma warning disable CS9181
#nullable enable
namespace Dorroza.Settings.Server
{
    /// <summary>
    /// Provides a <see cref="global::System.Text.Json.Serialization.JsonSerializerContext"/> using Roslyn source generation.
    /// </summary>
    internal partial class SerializationSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the SettingRequest contract. ObjectCreator is null, so reading can only create an
        /// instance through the two-argument constructor; the constructor is the only way property
        /// values reach a new object, because both property setters below throw.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingRequest> Create_SettingRequest(global::System.Text.Json.JsonSerializerOptions options)
        {
            // When the check returns true, its type info is kept unchanged and none of the
            // metadata below is built; the object contract is assembled only on false.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Settings.Site.SettingRequest>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingRequest> jsonTypeInfo))
            {
                // The parameterized creator receives arguments in the order given by
                // SettingRequestCtorParamInit: slot 0 is cast to string for Type and slot 1 to
                // DateTimeOffset? for UpdatedSince. Reordering one list without the other makes
                // these casts fail or swaps the values.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Dorroza.Settings.Site.SettingRequest> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::Dorroza.Settings.Site.SettingRequest((string)args[0], (global::System.Nullable<global::System.DateTimeOffset>)args[1]),
                    PropertyMetadataInitializer = _ => SettingRequestPropInit(options),
                    ConstructorParameterMetadataInitializer = SettingRequestCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.SettingRequest).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, new global::System.Type[]{typeof(string), typeof(global::System.Nullable<global::System.DateTimeOffset>)}, modifiers: null),
                    SerializeHandler = SettingRequestSerializeHandler
                };
                // CreateObjectInfo combines the options with these values. The
                // PropertyMetadataInitializer delegate ignores its argument and calls
                // SettingRequestPropInit with the options captured from this method.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // A null NumberHandling sets no per-type override, so the options-wide number
                // handling applies.
                jsonTypeInfo.NumberHandling = null;
            }

            // This runs on both branches, so a converter-backed info also names this context as
            // its originating resolver.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Returns one entry per serialized property: index 0 is Type and index 1 is UpdatedSince.
        /// The array size must match the number of entries filled, or a null slot is left in the
        /// result.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] SettingRequestPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[2];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                // The getter reads Type from the instance. The setter always throws
                // InvalidOperationException because Type is init-only, so on reading the value
                // arrives only through constructor parameter 0. PropertyName is the member name
                // and JsonPropertyName is null, so no attribute overrides the JSON key.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.SettingRequest),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.SettingRequest)obj).Type,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Type",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.SettingRequest).GetProperty("Type", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // The IsGetNullable and IsSetNullable flags set to false mark Type as non-nullable for
            // the serializer's nullable-annotation checks. UpdatedSince gets no such flags in this
            // method.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<global::System.DateTimeOffset>>
            {
                // UpdatedSince follows the same pattern as Type. It is readable through the
                // getter, its setter throws, and on reading it is filled only through constructor
                // parameter 1.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.SettingRequest),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.SettingRequest)obj).UpdatedSince,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "UpdatedSince",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.SettingRequest).GetProperty("UpdatedSince", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Nullable<global::System.DateTimeOffset>), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

            // IgnoreCondition is null for both entries, so the options-wide ignore rule decides
            // whether a null UpdatedSince is left out on this metadata path.
            return properties;
        }

        /// <summary>
        /// Direct writer for one SettingRequest. SettingRequestArraySerializeHandler also calls it
        /// for each element, so its null handling applies inside arrays too.
        /// </summary>
        private void SettingRequestSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Dorroza.Settings.Site.SettingRequest? value)
        {
            // A null instance is written as a JSON null, not as an empty object. For example, the
            // array [request, null] is written as [{...}, null].
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // The key comes from the stored PropName_Type value. Utf8JsonWriter.WriteString writes
            // JSON null when Type is null.
            writer.WriteString(PropName_Type, value.Type);
            // Key and value are written in separate steps so that the value can go through the
            // NullableDateTimeOffset contract. With that contract, an unset date is written as
            // null and a set date is written as that contract's date text.
            writer.WritePropertyName(PropName_UpdatedSince);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.UpdatedSince, NullableDateTimeOffset);
            writer.WriteEndObject();
        }
        /// <summary>
        /// Constructor parameter metadata for SettingRequest. The serializer matches entries by
        /// Position against the argument slots read in Create_SettingRequest.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[] SettingRequestCtorParamInit() => new global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[]
        {
            new()
            {
                // Type, at position 0, has no default and is non-nullable. UpdatedSince, at
                // position 1, has a default of null, so input without UpdatedSince builds a
                // request whose date is null.
                Name = "Type",
                ParameterType = typeof(string),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "UpdatedSince",
                ParameterType = typeof(global::System.Nullable<global::System.DateTimeOffset>),
                Position = 1,
                HasDefaultValue = true,
                DefaultValue = null,
                IsNullable = true,
            },
        };


        /// <summary>
        /// Defines the source generated JSON serialization contract for the given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingRequest[]> SettingRequestArray
        {
            // The first read asks Options for the contract and stores it in the backing field;
            // later reads return the stored value without another lookup.
            get => _SettingRequestArray ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingRequest[]>)Options.GetTypeInfo(typeof(global::Dorroza.Settings.Site.SettingRequest[]));
        }

        /// <summary>
        /// Builds the SettingRequest[] contract from CreateArrayInfo. It sets no custom creator and
        /// uses this class's array writer as the direct serializer.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingRequest[]> Create_SettingRequestArray(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Settings.Site.SettingRequest[]>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingRequest[]> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::Dorroza.Settings.Site.SettingRequest[]> collectionInfo = new()
                {
                    ObjectCreator = null,
                    SerializeHandler = SettingRequestArraySerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateArrayInfo(options, collectionInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Shared by the array contract and by SettingsRequestSerializeHandler for the Types
        /// property.
        /// </summary>
        private void SettingRequestArraySerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Dorroza.Settings.Site.SettingRequest[]? value)
        {
            // A null array is written as JSON null. An empty array gives [], because the loop body
            // never runs.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();

            // Elements are written in index order and passed straight to the single-object writer.
            // For example, a two-element array gives [{...},{...}], and a null element appears as
            // null in its slot.
            for (int i = 0; i < value.Length; i++)
            {
                SettingRequestSerializeHandler(writer, value[i]);
            }

            writer.WriteEndArray();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract for the given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingResult> SettingResult
        {
            // The SettingResult contract is cached the same way as SettingRequestArray.
            get => _SettingResult ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingResult>)Options.GetTypeInfo(typeof(global::Dorroza.Settings.Site.SettingResult));
        }

        /// <summary>
        /// SettingResult is not described property by property. A SettingResultConverter is passed
        /// through ExpandConverter with these options, and CreateValueInfo builds a contract whose
        /// reading and writing go through the converter that ExpandConverter returns.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingResult> Create_SettingResult(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Settings.Site.SettingResult>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingResult> jsonTypeInfo))
            {
                // A new converter instance is created each time this method reaches the false
                // branch.
                global::System.Text.Json.Serialization.JsonConverter converter = ExpandConverter(typeof(global::Dorroza.Settings.Site.SettingResult),
                    new global::Dorroza.Settings.Site.SettingResultConverter(), options, true);
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::Dorroza.Settings.Site.SettingResult>(options, converter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract for the given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingResult[]> SettingResultArray
        {
            // The SettingResult[] contract is cached the same way as the other contract
            // properties.
            get => _SettingResultArray ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingResult[]>)Options.GetTypeInfo(typeof(global::Dorroza.Settings.Site.SettingResult[]));
        }

        /// <summary>
        /// Builds the SettingResult[] contract in the same way as the SettingRequest[] contract,
        /// but with SettingResultArraySerializeHandler as its writer.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingResult[]> Create_SettingResultArray(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Settings.Site.SettingResult[]>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingResult[]> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::Dorroza.Settings.Site.SettingResult[]> collectionInfo = new()
                {
                    ObjectCreator = null,
                    SerializeHandler = SettingResultArraySerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateArrayInfo(options, collectionInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Writes the Types value of a SettingsResult, and serves as the direct writer for
        /// SettingResult[].
        /// </summary>
        private void SettingResultArraySerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Dorroza.Settings.Site.SettingResult[]? value)
        {
            // A null array is written as JSON null, and an empty array as [].
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();

            // There is no single-object writer call here. Each element is serialized through the
            // SettingResult property, so the converter-backed contract decides every element's
            // JSON. For example, a three-element array gives [a,b,c], each written by the
            // converter.
            for (int i = 0; i < value.Length; i++)
            {
                global::System.Text.Json.JsonSerializer.Serialize(writer, value[i], SettingResult);
            }

            writer.WriteEndArray();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract for the given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingsRequest> SettingsRequest
        {
            // The SettingsRequest contract is cached the same way as SettingRequestArray.
            get => _SettingsRequest ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingsRequest>)Options.GetTypeInfo(typeof(global::Dorroza.Settings.Site.SettingsRequest));
        }

        /// <summary>
        /// SettingsRequest has a parameterless creator and a settable Types property. On reading,
        /// the object is created first and Types is then assigned through the setter from
        /// SettingsRequestPropInit.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingsRequest> Create_SettingsRequest(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Settings.Site.SettingsRequest>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingsRequest> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Dorroza.Settings.Site.SettingsRequest> objectInfo = new()
                {
                    ObjectCreator = static () => new global::Dorroza.Settings.Site.SettingsRequest(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => SettingsRequestPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.SettingsRequest).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = SettingsRequestSerializeHandler
                };
                // As in Create_SettingRequest, the property initializer ignores its argument and
                // uses the captured options.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Builds the single Types entry, of type SettingRequest[]. Its element contract is the
        /// SettingRequestArray contract resolved for these options.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] SettingsRequestPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[1];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::Dorroza.Settings.Site.SettingRequest[]>
            {
                // Unlike SettingRequest's properties, this setter assigns the value directly, so
                // no constructor metadata is needed.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.SettingsRequest),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.SettingsRequest)obj).Types,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.SettingsRequest)obj).Types = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Types",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.SettingsRequest).GetProperty("Types", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::Dorroza.Settings.Site.SettingRequest[]), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);
            // Types is marked non-nullable for the serializer's nullable-annotation checks, in the
            // same way as Type on SettingRequest.
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            return properties;
        }

        /// <summary>
        /// Writes a SettingsRequest as an object with exactly one key, or as JSON null when the
        /// instance is null.
        /// </summary>
        private void SettingsRequestSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Dorroza.Settings.Site.SettingsRequest? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // The key is written first and the array writer then supplies the value. A null Types
            // array gives key: null, an empty one gives key: [], and two requests give key:
            // [{...},{...}].
            writer.WritePropertyName(PropName_Types);
            SettingRequestArraySerializeHandler(writer, value.Types);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract for the given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingsResult> SettingsResult
        {
            // The SettingsResult contract is cached the same way as the other contract properties.
            get => _SettingsResult ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingsResult>)Options.GetTypeInfo(typeof(global::Dorroza.Settings.Site.SettingsResult));
        }

        /// <summary>
        /// Builds the SettingsResult contract with the same shape as SettingsRequest: a
        /// parameterless creator, one settable Types property, and no constructor parameters.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingsResult> Create_SettingsResult(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Settings.Site.SettingsResult>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingsResult> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Dorroza.Settings.Site.SettingsResult> objectInfo = new()
                {
                    ObjectCreator = static () => new global::Dorroza.Settings.Site.SettingsResult(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => SettingsResultPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.SettingsResult).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = SettingsResultSerializeHandler
                };
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Builds the single Types entry for SettingsResult. It holds a SettingResult[], so on
        /// reading its elements go through the converter-backed SettingResult contract.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] SettingsResultPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[1];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::Dorroza.Settings.Site.SettingResult[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.SettingsResult),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.SettingsResult)obj).Types,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.SettingsResult)obj).Types = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Types",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.SettingsResult).GetProperty("Types", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::Dorroza.Settings.Site.SettingResult[]), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);
            // Types on SettingsResult carries the same non-nullable flags as on SettingsRequest.
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            return properties;
        }

        /// <summary>
        /// Writes one object whose Types value comes from SettingResultArraySerializeHandler, so
        /// each element is written by the SettingResult converter rather than by a direct writer.
        /// </summary>
        private void SettingsResultSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Dorroza.Settings.Site.SettingsResult? value)
        {
            // A null SettingsResult is written as JSON null instead of as an object.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Types);
            // A null Types array is written as null and an empty one as [], in the same way as the
            // request side.
            SettingResultArraySerializeHandler(writer, value.Types);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract for the given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.Station> Station
        {
            // The Station contract is looked up through Options on the first read and then
            // returned from its backing field.
            get => _Station ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.Station>)Options.GetTypeInfo(typeof(global::Dorroza.Settings.Site.Station));
        }
    }
}
#pragma warning restore CS0162
#pragma warning restore CS0219
#pragma warning restore CS8601
#pragma warning restore CS8714
#pragma warning restore CS9181
