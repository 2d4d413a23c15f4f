/*
 * Supplies System.Text.Json metadata for three webhook payload types: a location, a login provider
 * and a payment. The typed public properties fetch their JsonTypeInfo lazily from Options and keep
 * it. The options' resolver then calls the matching Create_ method, which builds object metadata
 * from a parameterless constructor, a PropInit method that describes each property through lambda
 * getters and setters, and a serialize handler. That handler writes JSON straight to a
 * Utf8JsonWriter, using the shared PropName_ values as keys.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Dorroza.Webhooks.Inbound.Integrators.Olo;
namespace Dorroza;

internal partial class SerializationSourceGenerationContext
    : JsonSerializerContext,
        IJsonTypeInfoResolver
{
    #region OloOrderLocation
    /// <summary>
    /// Builds the four property descriptors in the order Name, Logo, Latitude, Longitude. Each
    /// descriptor's index in the returned array is fixed by hand, so adding or removing a property
    /// means changing the array size, the indexes and the serialize handler together.
    /// </summary>
    private static JsonPropertyInfo[] OloOrderLocationPropInit(
        JsonSerializerOptions options
    )
    {
        // The length must equal the number of descriptors filled in below. A fifth assignment
        // without resizing throws IndexOutOfRangeException while metadata is being built.
        var propInfo = new JsonPropertyInfo[4];
        // A null Converter makes the serializer use the string converter from the options.
        // AttributeProviderFactory looks up the PropertyInfo by reflection only when something
        // asks for the property's attributes. The setter's null-forgiving operator only silences
        // the compiler and does not block a null at run time.
        var info0 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(OloOrderLocation),
            Converter = null,
            Getter = static (obj) => ((OloOrderLocation)obj).Name,
            Setter = static (obj, value) => ((OloOrderLocation)obj).Name = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Name",
            JsonPropertyName = null,
            AttributeProviderFactory = static () =>
                typeof(OloOrderLocation).GetProperty(
                    "Name",
                    global::System
                        .Reflection
                        .BindingFlags
                        .Public
                        | global::System
                            .Reflection
                            .BindingFlags
                            .NonPublic
                        | global::System
                            .Reflection
                            .BindingFlags
                            .Instance,
                    binder: null,
                    returnType: typeof(string),
                    types: [],
                    modifiers: null
                ),
        };
        // CreatePropertyInfo binds the descriptor to these options, so naming policy and
        // converters from the options apply to it.
        propInfo[0] = JsonMetadataServices.CreatePropertyInfo(
            options,
            info0
        );
        // Marking the getter and setter non-nullable takes effect when the options enable
        // RespectNullableAnnotations. In that case, serializing or deserializing a null Name
        // throws JsonException instead of passing the null through.
        propInfo[0].IsGetNullable = false;
        propInfo[0].IsSetNullable = false;
        var info1 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(OloOrderLocation),
            Converter = null,
            Getter = static (obj) => ((OloOrderLocation)obj).Logo,
            Setter = static (obj, value) => ((OloOrderLocation)obj).Logo = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Logo",
            JsonPropertyName = null,
            AttributeProviderFactory = static () =>
                typeof(OloOrderLocation).GetProperty(
                    "Logo",
                    global::System
                        .Reflection
                        .BindingFlags
                        .Public
                        | global::System
                            .Reflection
                            .BindingFlags
                            .NonPublic
                        | global::System
                            .Reflection
                            .BindingFlags
                            .Instance,
                    binder: null,
                    returnType: typeof(string),
                    types: [],
                    modifiers: null
                ),
        };
        propInfo[1] = JsonMetadataServices.CreatePropertyInfo(
            options,
            info1
        );
        propInfo[1].IsGetNullable = false;
        propInfo[1].IsSetNullable = false;
        // Latitude is a double, so no nullable flags are set for it. NumberHandling is null, so
        // the options decide whether a quoted value such as "12.5" is accepted; by default it is
        // rejected.
        var info2 = new JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(OloOrderLocation),
            Converter = null,
            Getter = static (obj) => ((OloOrderLocation)obj).Latitude,
            Setter = static (obj, value) =>
                ((OloOrderLocation)obj).Latitude = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Latitude",
            JsonPropertyName = null,
            AttributeProviderFactory = static () =>
                typeof(OloOrderLocation).GetProperty(
                    "Latitude",
                    global::System
                        .Reflection
                        .BindingFlags
                        .Public
                        | global::System
                            .Reflection
                            .BindingFlags
                            .NonPublic
                        | global::System
                            .Reflection
                            .BindingFlags
                            .Instance,
                    binder: null,
                    returnType: typeof(double),
                    types: [],
                    modifiers: null
                ),
        };
        propInfo[2] = JsonMetadataServices.CreatePropertyInfo(
            options,
            info2
        );
        // Longitude is set up the same way as Latitude, as the last of the four descriptors.
        var info3 = new JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(OloOrderLocation),
            Converter = null,
            Getter = static (obj) =>
                ((OloOrderLocation)obj).Longitude,
            Setter = static (obj, value) =>
                ((OloOrderLocation)obj).Longitude = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Longitude",
            JsonPropertyName = null,
            AttributeProviderFactory = static () =>
                typeof(OloOrderLocation).GetProperty(
                    "Longitude",
                    global::System
                        .Reflection
                        .BindingFlags
                        .Public
                        | global::System
                            .Reflection
                            .BindingFlags
                            .NonPublic
                        | global::System
                            .Reflection
                            .BindingFlags
                            .Instance,
                    binder: null,
                    returnType: typeof(double),
                    types: [],
                    modifiers: null
                ),
        };
        propInfo[3] = JsonMetadataServices.CreatePropertyInfo(
            options,
            info3
        );
        return propInfo;
    }

    /// <summary>
    /// Writes a location as one JSON object with keys in a fixed order: Name, Logo, Latitude,
    /// Longitude. It does not consult the descriptors above, so a renamed or added property has to
    /// be changed here as well. For example, Name "A", Logo "b", Latitude 1.5 and Longitude -2 give
    /// {Name:"A",Logo:"b",Latitude:1.5,Longitude:-2}, with keys taken from the PropName_ values.
    /// </summary>
    private void OloOrderLocationSerializeHandler(
        Utf8JsonWriter writer,
        OloOrderLocation? value
    )
    {
        // A null instance becomes the JSON null literal, not an empty object.
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        // Utf8JsonWriter.WriteString writes a JSON null when the string is null, so a null Name or
        // Logo still produces valid output here.
        writer.WriteString(PropName_Name, value.Name);
        writer.WriteString(PropName_Logo, value.Logo);
        // Utf8JsonWriter rejects NaN and infinities with an ArgumentException, because JSON has no
        // literal for them. A non-finite latitude or longitude therefore makes serialization fail.
        writer.WriteNumber(
            PropName_Latitude,
            value.Latitude
        );
        writer.WriteNumber(
            PropName_Longitude,
            value.Longitude
        );
        writer.WriteEndObject();
    }
    #endregion

    #region OloOrderLoginProvider
    /// <summary>
    /// The first read asks Options for the metadata; the options' resolver then calls
    /// Create_OloOrderLoginProvider. The cast holds because the info is requested for this exact
    /// type. The ??= is not synchronized, so racing threads can at worst repeat the lookup.
    /// </summary>
    public JsonTypeInfo<OloOrderLoginProvider> OloOrderLoginProvider
    {
        get
        {
            return _OloOrderLoginProvider ??=
                (JsonTypeInfo<OloOrderLoginProvider>)
                    Options.GetTypeInfo(typeof(OloOrderLoginProvider));
        }
    }

    /// <summary>
    /// If the options register a custom converter for this type,
    /// TryGetTypeInfoForRuntimeCustomConverter returns metadata built on that converter and the
    /// object description below is skipped. In both cases the result is stamped with this context
    /// as its resolver.
    /// </summary>
    private JsonTypeInfo<OloOrderLoginProvider> Create_OloOrderLoginProvider(
        JsonSerializerOptions options
    )
    {
        if (
            !TryGetTypeInfoForRuntimeCustomConverter<OloOrderLoginProvider>(
                options,
                out var jsonTypeInfo
            )
        )
        {
            // Deserializing creates an empty instance through the parameterless constructor and
            // then assigns each property through its setter. PropertyMetadataInitializer ignores
            // its argument and uses the captured options, and it runs only when the property list
            // is first needed.
            var objectInfo = new JsonObjectInfoValues<OloOrderLoginProvider>
            {
                ObjectCreator = static () => new OloOrderLoginProvider(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = (_) =>
                    OloOrderLoginProviderPropInit(
                        options
                    ),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory =
                    static () =>
                        typeof(OloOrderLoginProvider).GetConstructor(
                            global::System
                                .Reflection
                                .BindingFlags
                                .Public
                                | global::System
                                    .Reflection
                                    .BindingFlags
                                    .NonPublic
                                | global::System
                                    .Reflection
                                    .BindingFlags
                                    .Instance,
                            binder: null,
                            types: [],
                            modifiers: null
                        ),
                SerializeHandler =
                    OloOrderLoginProviderSerializeHandler,
            };

            // CreateObjectInfo combines the creator, property initializer and serialize handler
            // into one JsonTypeInfo tied to these options.
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(
                options,
                objectInfo
            );
            // A null NumberHandling lets the options-level setting apply to this type.
            jsonTypeInfo.NumberHandling = null;
        }
        // Setting OriginatingResolver ties the metadata to this context, whichever branch above
        // produced it.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Builds two non-nullable string descriptors, Name and Slug, at indexes 0 and 1. Their order
    /// must match the keys written by OloOrderLoginProviderSerializeHandler.
    /// </summary>
    private static JsonPropertyInfo[] OloOrderLoginProviderPropInit(
        JsonSerializerOptions options
    )
    {
        var propInfo = new JsonPropertyInfo[2];
        var info0 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(OloOrderLoginProvider),
            Converter = null,
            Getter = static (obj) => ((OloOrderLoginProvider)obj).Name,
            Setter = static (obj, value) =>
                ((OloOrderLoginProvider)obj).Name = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Name",
            JsonPropertyName = null,
            AttributeProviderFactory = static () =>
                typeof(OloOrderLoginProvider).GetProperty(
                    "Name",
                    global::System
                        .Reflection
                        .BindingFlags
                        .Public
                        | global::System
                            .Reflection
                            .BindingFlags
                            .NonPublic
                        | global::System
                            .Reflection
                            .BindingFlags
                            .Instance,
                    binder: null,
                    returnType: typeof(string),
                    types: [],
                    modifiers: null
                ),
        };
        propInfo[0] = JsonMetadataServices.CreatePropertyInfo(
            options,
            info0
        );
        // When RespectNullableAnnotations is on, a null Name read or written through the
        // descriptor throws JsonException.
        propInfo[0].IsGetNullable = false;
        propInfo[0].IsSetNullable = false;
        var info1 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(OloOrderLoginProvider),
            Converter = null,
            Getter = static (obj) => ((OloOrderLoginProvider)obj).Slug,
            Setter = static (obj, value) =>
                ((OloOrderLoginProvider)obj).Slug = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Slug",
            JsonPropertyName = null,
            AttributeProviderFactory = static () =>
                typeof(OloOrderLoginProvider).GetProperty(
                    "Slug",
                    global::System
                        .Reflection
                        .BindingFlags
                        .Public
                        | global::System
                            .Reflection
                            .BindingFlags
                            .NonPublic
                        | global::System
                            .Reflection
                            .BindingFlags
                            .Instance,
                    binder: null,
                    returnType: typeof(string),
                    types: [],
                    modifiers: null
                ),
        };
        propInfo[1] = JsonMetadataServices.CreatePropertyInfo(
            options,
            info1
        );
        // Slug gets the same non-nullable treatment as Name.
        propInfo[1].IsGetNullable = false;
        propInfo[1].IsSetNullable = false;
        return propInfo;
    }

    /// <summary>
    /// Writes a login provider as an object with Name then Slug, and a null instance as JSON null.
    /// For example, Name "x" and Slug "y" give {Name:"x",Slug:"y"}, with keys from the PropName_
    /// values.
    /// </summary>
    private void OloOrderLoginProviderSerializeHandler(
        Utf8JsonWriter writer,
        OloOrderLoginProvider? value
    )
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        writer.WriteString(PropName_Name, value.Name);
        writer.WriteString(PropName_Slug, value.Slug);
        writer.WriteEndObject();
    }
    #endregion

    #region OloOrderPayment
    /// <summary>
    /// Uses the same lazy lookup as OloOrderLoginProvider. The first read goes through Options to
    /// Create_OloOrderPayment, and later reads return the cached field.
    /// </summary>
    public JsonTypeInfo<OloOrderPayment> OloOrderPayment
    {
        get
        {
            return _OloOrderPayment ??=
                (JsonTypeInfo<OloOrderPayment>)
                    Options.GetTypeInfo(typeof(OloOrderPayment));
        }
    }

    /// <summary>
    /// A converter registered in the options for this type takes precedence. Otherwise object
    /// metadata is built with a parameterless creator, OloOrderPaymentPropInit and
    /// OloOrderPaymentSerializeHandler.
    /// </summary>
    private JsonTypeInfo<OloOrderPayment> Create_OloOrderPayment(
        JsonSerializerOptions options
    )
    {
        if (
            !TryGetTypeInfoForRuntimeCustomConverter<OloOrderPayment>(
                options,
                out var jsonTypeInfo
            )
        )
        {
            // Deserialization needs the parameterless constructor, because
            // ObjectWithParameterizedConstructorCreator is null and no constructor parameters are
            // described.
            var objectInfo = new JsonObjectInfoValues<OloOrderPayment>
            {
                ObjectCreator = static () => new OloOrderPayment(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = (_) =>
                    OloOrderPaymentPropInit(
                        options
                    ),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory =
                    static () =>
                        typeof(OloOrderPayment).GetConstructor(
                            global::System
                                .Reflection
                                .BindingFlags
                                .Public
                                | global::System
                                    .Reflection
                                    .BindingFlags
                                    .NonPublic
                                | global::System
                                    .Reflection
                                    .BindingFlags
                                    .Instance,
                            binder: null,
                            types: [],
                            modifiers: null
                        ),
                SerializeHandler =
                    OloOrderPaymentSerializeHandler,
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(
                options,
                objectInfo
            );
            // A null NumberHandling leaves number parsing for payments to the options.
            jsonTypeInfo.NumberHandling = null;
        }
        // The context is recorded as the resolver on both the converter-based metadata and the
        // newly built metadata.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
    #endregion
}
