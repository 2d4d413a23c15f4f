/*
 * Describes to System.Text.Json how to read and write token records, connection states, device
 * status records and arrays of device statuses, and exposes lazily cached type-info properties for
 * some of them. Each public property asks Options.GetTypeInfo once and caches the result in a
 * backing field. Each Create_ method builds metadata only when no runtime custom converter
 * supplies the type, and it always stamps this context as the originating resolver. TokenInfo is
 * read only through its two-argument constructor, and DeviceStatus through a parameterless
 * constructor plus property setters. Device status arrays serialize each element with the same
 * DeviceStatus metadata.
 */
#pragma warning disable CS9113 // Parameter is unread.
#pragma warning disable IL2026, IL3050 // ignore json serialization unintended consequences warnings
#nullable enable annotations
#nullable disable warnings

using System;
using System.Net;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace Dorroza.Communication.Server.Clients;

internal partial class SerializationSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    private JsonTypeInfo<Authentication.Site.TokenInfo> Create_TokenInfo(JsonSerializerOptions options)
    {
        // When the helper yields a type info for a runtime custom converter, that result is used
        // unchanged and none of the metadata below is built.
        if (!TryGetTypeInfoForRuntimeCustomConverter<Authentication.Site.TokenInfo>(options, out JsonTypeInfo<Authentication.Site.TokenInfo> jsonTypeInfo))
        {
            // ObjectCreator is null and both property setters are null, so deserialization can
            // only go through the constructor. The values for args come from
            // TokenInfoCtorParamInit: position 0 is the token string and position 1 is the expiry,
            // matching the casts here.
            JsonObjectInfoValues<Authentication.Site.TokenInfo> createObjectInfo = new JsonObjectInfoValues<Authentication.Site.TokenInfo>
            {
                ObjectCreator = null,
                ObjectWithParameterizedConstructorCreator = (args) => new Authentication.Site.TokenInfo((string)args[0], (System.DateTimeOffset)args[1]),
                PropertyMetadataInitializer = (_) => TokenInfoPropInit(options),
                ConstructorParameterMetadataInitializer = TokenInfoCtorParamInit,
                ConstructorAttributeProviderFactory = () => typeof(Authentication.Site.TokenInfo).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, [typeof(string), typeof(System.DateTimeOffset)], null),
                SerializeHandler = TokenInfoSerializeHandler
            };
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<Authentication.Site.TokenInfo>(options, createObjectInfo);
            // Null leaves number handling to whatever the options specify instead of overriding it
            // for this type.
            jsonTypeInfo.NumberHandling = null;
        }
        // Set on both branches, so a converter-backed type info is also tied to this context.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Builds the two read-only property descriptors. Array order is Expiry then Token, which
    /// matches the order the fast serialize handler writes them.
    /// </summary>
    private static JsonPropertyInfo[] TokenInfoPropInit(JsonSerializerOptions options)
    {
        JsonPropertyInfo[] array = new JsonPropertyInfo[2];
        // Getter only: with Setter null, Expiry cannot be assigned after construction, so on read
        // its value reaches the object solely through the expiry constructor parameter.
        JsonPropertyInfoValues<System.DateTimeOffset> createPropertyInfo = new JsonPropertyInfoValues<System.DateTimeOffset>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Authentication.Site.TokenInfo),
            Converter = null,
            Getter = (obj) => ((Authentication.Site.TokenInfo)obj).Expiry,
            Setter = null,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Expiry",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(Authentication.Site.TokenInfo).GetProperty("Expiry", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(System.DateTimeOffset), Array.Empty<Type>(), null)
        };
        array[0] = JsonMetadataServices.CreatePropertyInfo(options, createPropertyInfo);
        // Token is also get-only. During deserialization a JSON "Token" property feeds the
        // constructor parameter "token", because the serializer pairs constructor parameters with
        // properties by name ignoring case.
        JsonPropertyInfoValues<string> createPropertyInfo2 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Authentication.Site.TokenInfo),
            Converter = null,
            Getter = (obj) => ((Authentication.Site.TokenInfo)obj).Token,
            Setter = null,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Token",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(Authentication.Site.TokenInfo).GetProperty("Token", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Array.Empty<Type>(), null)
        };
        array[1] = JsonMetadataServices.CreatePropertyInfo(options, createPropertyInfo2);
        // Marks Token as non-nullable on read-out. The serializer enforces this only when the
        // options request nullable annotations to be respected, in which case serializing a
        // TokenInfo whose Token is null throws.
        array[1].IsGetNullable = false;
        return array;
    }

    /// <summary>
    /// Fast-path writer that emits JSON directly through the writer instead of walking property
    /// metadata.
    /// </summary>
    private void TokenInfoSerializeHandler(Utf8JsonWriter writer, Authentication.Site.TokenInfo value)
    {
        // The cast to object makes this a reference check that bypasses any user-defined equality
        // operator on TokenInfo.
        if ((object)value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        // The DateTimeOffset overload writes an ISO 8601 string, e.g. an expiry of 2 hours past
        // midnight UTC is written with its "+00:00" offset.
        writer.WriteString(PropName_Expiry, value.Expiry);
        // If Token is null the string overload writes a JSON null literal rather than throwing.
        writer.WriteString(PropName_Token, value.Token);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Positions here must line up with the args indexes in the parameterized constructor delegate
    /// above. With HasDefaultValue false, a JSON object missing one of these properties passes the
    /// type's default (null or default DateTimeOffset) unless the options require constructor
    /// parameters to be present.
    /// </summary>
    private static JsonParameterInfoValues[] TokenInfoCtorParamInit() =>
    [
        new JsonParameterInfoValues
        {
            Name = "token",
            ParameterType = typeof(string),
            Position = 0,
            HasDefaultValue = false,
            DefaultValue = null,
            IsNullable = false
        },
        new JsonParameterInfoValues
        {
            Name = "expiry",
            ParameterType = typeof(System.DateTimeOffset),
            Position = 1,
            HasDefaultValue = false,
            DefaultValue = null,
            IsNullable = false
        }
    ];

    /// <summary>
    /// The first access resolves through Options and stores the result in _ConnectionStatus; later
    /// accesses return the cached instance. Two threads racing here can both resolve, and the last
    /// assignment wins.
    /// </summary>
    public JsonTypeInfo<Communication.ConnectionStatus> ConnectionStatus => _ConnectionStatus ?? (_ConnectionStatus = (JsonTypeInfo<Communication.ConnectionStatus>)Options.GetTypeInfo(typeof(Communication.ConnectionStatus)));

    private JsonTypeInfo<Communication.ConnectionStatus> Create_ConnectionStatus(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<Communication.ConnectionStatus>(options, out JsonTypeInfo<Communication.ConnectionStatus> jsonTypeInfo))
        {
            // The enum is read and written as its member name text rather than its underlying
            // integer, e.g. a value whose member is named Connected appears as "Connected" instead
            // of a number.
            JsonConverter jsonConverter = ExpandConverter(typeof(Communication.ConnectionStatus), new JsonStringEnumConverter<Communication.ConnectionStatus>(), options, true);
            // Value info means the converter handles the whole value and no property metadata is
            // involved.
            jsonTypeInfo = JsonMetadataServices.CreateValueInfo<Communication.ConnectionStatus>(options, jsonConverter);
        }
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Cached in _DeviceStatus the same way as ConnectionStatus. DeviceStatusArraySerializeHandler
    /// uses this property for every element.
    /// </summary>
    public JsonTypeInfo<Communication.Site.DeviceStatus> DeviceStatus => _DeviceStatus ?? (_DeviceStatus = (JsonTypeInfo<Communication.Site.DeviceStatus>)Options.GetTypeInfo(typeof(Communication.Site.DeviceStatus)));

    private JsonTypeInfo<Communication.Site.DeviceStatus> Create_DeviceStatus(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<Communication.Site.DeviceStatus>(options, out JsonTypeInfo<Communication.Site.DeviceStatus> jsonTypeInfo))
        {
            // DeviceStatus is created with its parameterless constructor and then filled through
            // the property setters. SerializeHandler is null, so writing always walks the property
            // list from DeviceStatusPropInit instead of a fast path.
            JsonObjectInfoValues<Communication.Site.DeviceStatus> createObjectInfo = new JsonObjectInfoValues<Communication.Site.DeviceStatus>
            {
                ObjectCreator = () => new Communication.Site.DeviceStatus(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = (_) => DeviceStatusPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(Communication.Site.DeviceStatus).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, [], null),
                SerializeHandler = null
            };
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<Communication.Site.DeviceStatus>(options, createObjectInfo);
            jsonTypeInfo.NumberHandling = null;
        }
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Builds descriptors for eight read-write properties. The array order (ConnectionStatus,
    /// ConnectionTime, Name, Number, IPAddress, Version, Platform, SystemName) is the order in
    /// which they are written.
    /// </summary>
    private static JsonPropertyInfo[] DeviceStatusPropInit(JsonSerializerOptions options)
    {
        JsonPropertyInfo[] array = new JsonPropertyInfo[8];
        // Converter is null, so this property uses the ConnectionStatus type's own metadata. When
        // that metadata comes from this context, it is the string enum converter from
        // Create_ConnectionStatus.
        JsonPropertyInfoValues<Communication.ConnectionStatus> createPropertyInfo = new JsonPropertyInfoValues<Communication.ConnectionStatus>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Communication.Site.DeviceStatus),
            Converter = null,
            Getter = (obj) => ((Dorroza.Communication.Site.DeviceStatus)obj).ConnectionStatus,
            Setter = (obj, value) => ((Dorroza.Communication.Site.DeviceStatus)obj).ConnectionStatus = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ConnectionStatus",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(Communication.Site.DeviceStatus).GetProperty("ConnectionStatus", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(Communication.ConnectionStatus), Array.Empty<Type>(), null)
        };
        array[0] = JsonMetadataServices.CreatePropertyInfo(options, createPropertyInfo);
        JsonPropertyInfoValues<System.DateTimeOffset> createPropertyInfo2 = new JsonPropertyInfoValues<System.DateTimeOffset>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Communication.Site.DeviceStatus),
            Converter = null,
            Getter = (obj) => ((Dorroza.Communication.Site.DeviceStatus)obj).ConnectionTime,
            Setter = (obj, value) => ((Dorroza.Communication.Site.DeviceStatus)obj).ConnectionTime = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ConnectionTime",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(Communication.Site.DeviceStatus).GetProperty("ConnectionTime", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(System.DateTimeOffset), Array.Empty<Type>(), null)
        };
        array[1] = JsonMetadataServices.CreatePropertyInfo(options, createPropertyInfo2);
        JsonPropertyInfoValues<string> createPropertyInfo3 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Communication.Site.DeviceStatus),
            Converter = null,
            Getter = (obj) => ((Dorroza.Communication.Site.DeviceStatus)obj).Name,
            Setter = (obj, value) => ((Dorroza.Communication.Site.DeviceStatus)obj).Name = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Name",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(Communication.Site.DeviceStatus).GetProperty("Name", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Array.Empty<Type>(), null)
        };
        array[2] = JsonMetadataServices.CreatePropertyInfo(options, createPropertyInfo3);
        // Name is declared non-nullable for both reading and writing. Under options that respect
        // nullable annotations, serializing a null Name or reading a JSON null into it throws;
        // otherwise these flags have no effect.
        array[2].IsGetNullable = false;
        array[2].IsSetNullable = false;
        // NumberHandling null means Number follows the options, so a quoted number such as "5" is
        // accepted only if the options allow reading numbers from strings.
        JsonPropertyInfoValues<int> createPropertyInfo4 = new JsonPropertyInfoValues<int>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Communication.Site.DeviceStatus),
            Converter = null,
            Getter = (obj) => ((Dorroza.Communication.Site.DeviceStatus)obj).Number,
            Setter = (obj, value) => ((Dorroza.Communication.Site.DeviceStatus)obj).Number = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Number",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(Communication.Site.DeviceStatus).GetProperty("Number", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(int), Array.Empty<Type>(), null)
        };
        array[3] = JsonMetadataServices.CreatePropertyInfo(options, createPropertyInfo4);
        // The System.Net.IPAddress type has no built-in System.Text.Json converter. The converter
        // is attached at property level, so it applies only to this property and not to IPAddress
        // values elsewhere.
        JsonPropertyInfoValues<System.Net.IPAddress> createPropertyInfo5 = new JsonPropertyInfoValues<System.Net.IPAddress>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Communication.Site.DeviceStatus),
            Converter = (JsonConverter<System.Net.IPAddress>)ExpandConverter(typeof(System.Net.IPAddress), new Dorroza.Json.IPAddressJsonConverter(), options, true),
            Getter = (obj) => ((Dorroza.Communication.Site.DeviceStatus)obj).IPAddress,
            Setter = (obj, value) => ((Dorroza.Communication.Site.DeviceStatus)obj).IPAddress = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "IPAddress",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(Communication.Site.DeviceStatus).GetProperty("IPAddress", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(System.Net.IPAddress), Array.Empty<Type>(), null)
        };
        array[4] = JsonMetadataServices.CreatePropertyInfo(options, createPropertyInfo5);
        JsonPropertyInfoValues<System.Version> createPropertyInfo6 = new JsonPropertyInfoValues<System.Version>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Communication.Site.DeviceStatus),
            Converter = null,
            Getter = (obj) => ((Dorroza.Communication.Site.DeviceStatus)obj).Version,
            Setter = (obj, value) => ((Dorroza.Communication.Site.DeviceStatus)obj).Version = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Version",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(Communication.Site.DeviceStatus).GetProperty("Version", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(System.Version), Array.Empty<Type>(), null)
        };
        array[5] = JsonMetadataServices.CreatePropertyInfo(options, createPropertyInfo6);
        JsonPropertyInfoValues<string> createPropertyInfo7 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Communication.Site.DeviceStatus),
            Converter = null,
            Getter = (obj) => ((Dorroza.Communication.Site.DeviceStatus)obj).Platform,
            Setter = (obj, value) => ((Dorroza.Communication.Site.DeviceStatus)obj).Platform = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Platform",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(Communication.Site.DeviceStatus).GetProperty("Platform", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Array.Empty<Type>(), null)
        };
        array[6] = JsonMetadataServices.CreatePropertyInfo(options, createPropertyInfo7);
        JsonPropertyInfoValues<string> createPropertyInfo8 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Communication.Site.DeviceStatus),
            Converter = null,
            Getter = (obj) => ((Dorroza.Communication.Site.DeviceStatus)obj).SystemName,
            Setter = (obj, value) => ((Dorroza.Communication.Site.DeviceStatus)obj).SystemName = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "SystemName",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(Communication.Site.DeviceStatus).GetProperty("SystemName", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Array.Empty<Type>(), null)
        };
        array[7] = JsonMetadataServices.CreatePropertyInfo(options, createPropertyInfo8);
        // Each slot 0 to 7 is filled before returning. Adding a property requires enlarging the
        // array size above.
        return array;
    }

    public JsonTypeInfo<Communication.Site.DeviceStatus[]> DeviceStatusArray => _DeviceStatusArray ?? (_DeviceStatusArray = (JsonTypeInfo<Communication.Site.DeviceStatus[]>)Options.GetTypeInfo(typeof(Communication.Site.DeviceStatus[])));

    private JsonTypeInfo<Communication.Site.DeviceStatus[]> Create_DeviceStatusArray(JsonSerializerOptions options)
    {
        // Array elements are not described here. Their metadata comes from the DeviceStatus type
        // info at serialization time.
        if (!TryGetTypeInfoForRuntimeCustomConverter<Communication.Site.DeviceStatus[]>(options, out JsonTypeInfo<Communication.Site.DeviceStatus[]> jsonTypeInfo))
        {
            // ObjectCreator is null because the library builds the array itself when reading.
            JsonCollectionInfoValues<Communication.Site.DeviceStatus[]> createArrayInfo = new JsonCollectionInfoValues<Communication.Site.DeviceStatus[]>
            {
                ObjectCreator = null,
                SerializeHandler = DeviceStatusArraySerializeHandler
            };
            jsonTypeInfo = JsonMetadataServices.CreateArrayInfo<Communication.Site.DeviceStatus>(options, createArrayInfo);
            jsonTypeInfo.NumberHandling = null;
        }
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Writes an empty array as [] and a null array as null. Each element goes through the cached
    /// DeviceStatus type info, so elements use the same eight-property metadata path as a single
    /// DeviceStatus.
    /// </summary>
    private void DeviceStatusArraySerializeHandler(Utf8JsonWriter writer, Communication.Site.DeviceStatus[] value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartArray();
        for (int i = 0; i < value.Length; i++)
        {
            // A null element is written as a JSON null by the serializer; the loop does not skip
            // it.
            JsonSerializer.Serialize(writer, value[i], DeviceStatus);
        }
        writer.WriteEndArray();
    }

    /// <summary>
    /// Cached in _StatusMessage on first access, like the other type-info properties, by resolving
    /// StatusMessage through Options.
    /// </summary>
    public JsonTypeInfo<Communication.Site.StatusMessage> StatusMessage => _StatusMessage ?? (_StatusMessage = (JsonTypeInfo<Communication.Site.StatusMessage>)Options.GetTypeInfo(typeof(Communication.Site.StatusMessage)));
}
