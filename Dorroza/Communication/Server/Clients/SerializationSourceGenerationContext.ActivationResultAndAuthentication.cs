/*
 * Supplies System.Text.Json metadata and direct writers for ActivationResult, AuthenticationInfo,
 * AuthenticationResult, AuthenticationResultCode and TokenInfo inside a JsonSerializerContext.
 * Each public type-info property fetches its metadata once through Options.GetTypeInfo and caches
 * it in a backing field. The Create_ methods build that metadata from property initializers,
 * constructor parameter descriptions and serialize handlers, unless
 * TryGetTypeInfoForRuntimeCustomConverter supplies info first. The serialize handlers write JSON
 * directly with the PropName_ constants, handing nested values to other type infos or handlers.
 * AuthenticationInfo and AuthenticationResult are read back only through their constructors,
 * because none of their described properties has a setter.
 */
#pragma warning disable

namespace Dorroza.Communication.Server.Clients
{
    using global::Dorroza.Activation;
    using global::Dorroza.Activation.Site;
    using global::Dorroza.Authentication.Site;
    using global::Dorroza.Communication.Site;
    using global::Dorroza.Notification.Site;
    using global::Dorroza.Registration.Site;
    using global::Dorroza.Site;
    using System;
    using System.Reflection;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    internal partial class SerializationSourceGenerationContext : JsonSerializerContext
    {
        /// <summary>
        /// Builds the two property descriptors for ActivationResult. Both Code and Expires have
        /// getters and setters, so reading fills an instance through its properties rather than
        /// through constructor arguments.
        /// </summary>
        private static JsonPropertyInfo[] ActivationResultPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] props = new JsonPropertyInfo[2];
            JsonPropertyInfoValues<string> info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ActivationResult),
                Converter = null,
                Getter = static (obj) => ((ActivationResult)obj).Code,
                Setter = static (obj, value) => ((ActivationResult)obj).Code = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Code",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ActivationResult).GetProperty("Code", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null),
            };
            props[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            // Marks Code as not nullable on both get and set, matching its non-nullable string
            // type; Expires needs no such flags because DateTimeOffset is a value type.
            props[0].IsGetNullable = false;
            props[0].IsSetNullable = false;

            JsonPropertyInfoValues<DateTimeOffset> info1 = new JsonPropertyInfoValues<DateTimeOffset>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ActivationResult),
                Converter = null,
                Getter = static (obj) => ((ActivationResult)obj).Expires,
                Setter = static (obj, value) => ((ActivationResult)obj).Expires = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Expires",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ActivationResult).GetProperty("Expires", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(DateTimeOffset), Array.Empty<Type>(), null),
            };
            props[1] = JsonMetadataServices.CreatePropertyInfo<DateTimeOffset>(options, info1);
            return props;
        }

        /// <summary>
        /// Writes a null ActivationResult as the JSON literal null; otherwise writes an object with
        /// Code first and Expires second. The DateTimeOffset overload of WriteString emits the
        /// value as an ISO 8601 string.
        /// </summary>
        private void ActivationResultSerializeHandler(Utf8JsonWriter writer, ActivationResult? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_Code, value.Code);
            writer.WriteString(PropName_Expires, value.Expires);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Gets the <see cref="JsonTypeInfo{AuthenticationInfo}"/> for the current context.
        /// </summary>
        public JsonTypeInfo<AuthenticationInfo> AuthenticationInfo
        {
            // The first access resolves through Options, which routes back to this context's
            // resolver, and later accesses reuse the cached field. The cast is needed because
            // GetTypeInfo returns the non-generic JsonTypeInfo.
            get => _AuthenticationInfo ??= (JsonTypeInfo<AuthenticationInfo>)Options.GetTypeInfo(typeof(AuthenticationInfo));
        }

        private JsonTypeInfo<AuthenticationInfo> Create_AuthenticationInfo(JsonSerializerOptions options)
        {
            // When TryGetTypeInfoForRuntimeCustomConverter returns true, its info is used and the
            // object metadata below is never built; OriginatingResolver is set on both paths.
            if (!TryGetTypeInfoForRuntimeCustomConverter<AuthenticationInfo>(options, out JsonTypeInfo<AuthenticationInfo> jsonTypeInfo))
            {
                // ObjectCreator is null, so instances come only from the parameterized creator. It
                // casts args by position: args[0] Guid site, args[1] int device, args[2] systemId,
                // args[3] authCode, args[4] Version. These positions must match
                // AuthenticationInfoCtorParamInit. A mismatch would throw InvalidCastException, or
                // it would silently swap the two string arguments.
                JsonObjectInfoValues<AuthenticationInfo> objectInfo = new JsonObjectInfoValues<AuthenticationInfo>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new AuthenticationInfo((Guid)args[0], (System.Int32)args[1], (System.String)args[2], (System.String)args[3], (System.Version)args[4]),
                    PropertyMetadataInitializer = _ => AuthenticationInfoPropInit(options),
                    ConstructorParameterMetadataInitializer = AuthenticationInfoCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(AuthenticationInfo).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, [typeof(Guid), typeof(int), typeof(string), typeof(string), typeof(Version)], null),
                    SerializeHandler = AuthenticationInfoSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<AuthenticationInfo>(options, objectInfo);
                // A null NumberHandling sets no type-level override, so the setting from the
                // options applies.
                jsonTypeInfo.NumberHandling = null;
            }

            // Ties the returned info to this context, including info obtained from a runtime
            // custom converter.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Describes the five AuthenticationInfo properties in the same order the serialize handler
        /// writes them. Every Setter is null, so values reach an instance only through constructor
        /// parameters, which are matched to these properties by name. For example, parameter "site"
        /// at position 0 pairs with property Site at index 2.
        /// </summary>
        private static JsonPropertyInfo[] AuthenticationInfoPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[5];

            JsonPropertyInfoValues<string> info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(AuthenticationInfo),
                Converter = null,
                Getter = static (obj) => ((AuthenticationInfo)obj).AuthCode,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AuthCode",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(AuthenticationInfo).GetProperty("AuthCode", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            // Only the getter is marked non-nullable, because AuthCode has no setter to flag.
            properties[0].IsGetNullable = false;

            JsonPropertyInfoValues<global::System.Int32> info1 = new JsonPropertyInfoValues<global::System.Int32>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(AuthenticationInfo),
                Converter = null,
                Getter = static (obj) => ((AuthenticationInfo)obj).Device,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Device",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(AuthenticationInfo).GetProperty("Device", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null),
            };
            // Device is an int, so it gets no nullability flags, and with no NumberHandling
            // override it is read and written as a plain JSON number.
            properties[1] = JsonMetadataServices.CreatePropertyInfo<global::System.Int32>(options, info1);

            JsonPropertyInfoValues<Guid> info2 = new JsonPropertyInfoValues<Guid>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(AuthenticationInfo),
                Converter = null,
                Getter = static (obj) => ((AuthenticationInfo)obj).Site,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Site",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(AuthenticationInfo).GetProperty("Site", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(Guid), Array.Empty<Type>(), null),
            };
            // Site is a Guid value type, so no nullability flags are set here either.
            properties[2] = JsonMetadataServices.CreatePropertyInfo<Guid>(options, info2);

            JsonPropertyInfoValues<string> info3 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(AuthenticationInfo),
                Converter = null,
                Getter = static (obj) => ((AuthenticationInfo)obj).SystemId,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SystemId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(AuthenticationInfo).GetProperty("SystemId", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null),
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo<string>(options, info3);
            // SystemId, like AuthCode, is a non-nullable string that is exposed only through its
            // getter.
            properties[3].IsGetNullable = false;

            JsonPropertyInfoValues<Version> info4 = new JsonPropertyInfoValues<Version>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(AuthenticationInfo),
                Converter = null,
                Getter = static (obj) => ((AuthenticationInfo)obj).Version,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Version",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(AuthenticationInfo).GetProperty("Version", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(Version), Array.Empty<Type>(), null),
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo<Version>(options, info4);
            // Version is a reference type marked non-nullable on get; its JSON shape comes from
            // the Version type info used when writing.
            properties[4].IsGetNullable = false;

            return properties;
        }

        /// <summary>
        /// Writes a null AuthenticationInfo as null. Otherwise it writes AuthCode, Device, Site,
        /// SystemId and Version in that order. Site uses the Guid overload of WriteString, which
        /// writes the standard hyphenated "D" format.
        /// </summary>
        private void AuthenticationInfoSerializeHandler(Utf8JsonWriter writer, AuthenticationInfo? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_AuthCode, value.AuthCode);
            writer.WriteNumber(PropName_Device, value.Device);
            writer.WriteString(PropName_Site, value.Site);
            writer.WriteString(PropName_SystemId, value.SystemId);
            // Utf8JsonWriter has no writer for System.Version, so the property name is written
            // first and the value is handed to JsonSerializer with the context's Version type
            // info.
            writer.WritePropertyName(PropName_Version);
            JsonSerializer.Serialize(writer, value.Version, Version);
            writer.WriteEndObject();
        }
        /// <summary>
        /// Describes the five constructor parameters in the positional order that the creator's
        /// casts expect. None declares a default value and none accepts null.
        /// </summary>
        private static JsonParameterInfoValues[] AuthenticationInfoCtorParamInit() =>
        [
            new()
            {
                // The lowercase name "site" pairs with property Site because the match between
                // parameter and property names ignores case.
                Name = "site",
                ParameterType = typeof(Guid),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "device",
                ParameterType = typeof(int),
                Position = 1,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "systemId",
                ParameterType = typeof(string),
                Position = 2,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "authCode",
                ParameterType = typeof(string),
                Position = 3,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "version",
                ParameterType = typeof(Version),
                Position = 4,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
        ];

        /// <summary>
        /// Gets the <see cref="JsonTypeInfo{AuthenticationResult}"/> for the current context.
        /// </summary>
        public JsonTypeInfo<AuthenticationResult> AuthenticationResult
        {
            // Caches the AuthenticationResult metadata on first access, in the same way as the
            // AuthenticationInfo property above.
            get => _AuthenticationResult ??= (JsonTypeInfo<AuthenticationResult>)Options.GetTypeInfo(typeof(AuthenticationResult));
        }

        /// <summary>
        /// Follows the same runtime-converter check and OriginatingResolver assignment as
        /// Create_AuthenticationInfo, but with a two-argument constructor.
        /// </summary>
        private JsonTypeInfo<AuthenticationResult> Create_AuthenticationResult(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<AuthenticationResult>(options, out JsonTypeInfo<AuthenticationResult> jsonTypeInfo))
            {
                JsonObjectInfoValues<AuthenticationResult> objectInfo = new JsonObjectInfoValues<AuthenticationResult>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new AuthenticationResult((AuthenticationResultCode)args[0], (TokenInfo)args[1]),
                    PropertyMetadataInitializer = _ => AuthenticationResultPropInit(options),
                    ConstructorParameterMetadataInitializer = AuthenticationResultCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(AuthenticationResult).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, [typeof(AuthenticationResultCode), typeof(TokenInfo)], null),
                    SerializeHandler = AuthenticationResultSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<AuthenticationResult>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Describes Code and Token as getter-only properties, so both are filled only through the
        /// constructor.
        /// </summary>
        private static JsonPropertyInfo[] AuthenticationResultPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[2];

            JsonPropertyInfoValues<AuthenticationResultCode> info0 = new JsonPropertyInfoValues<AuthenticationResultCode>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(AuthenticationResult),
                Converter = null,
                Getter = static (obj) => ((AuthenticationResult)obj).Code,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Code",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(AuthenticationResult).GetProperty("Code", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(AuthenticationResultCode), Array.Empty<Type>(), null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo<AuthenticationResultCode>(options, info0);

            JsonPropertyInfoValues<TokenInfo> info1 = new JsonPropertyInfoValues<TokenInfo>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(AuthenticationResult),
                Converter = null,
                Getter = static (obj) => ((AuthenticationResult)obj).Token,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Token",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(AuthenticationResult).GetProperty("Token", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(TokenInfo), Array.Empty<Type>(), null),
            };
            // Token gets no IsGetNullable flag, unlike the non-nullable strings above, which fits
            // the nullable token constructor parameter.
            properties[1] = JsonMetadataServices.CreatePropertyInfo<TokenInfo>(options, info1);

            return properties;
        }

        /// <summary>
        /// Writes a null AuthenticationResult as null; otherwise writes an object with Code and
        /// then Token.
        /// </summary>
        private void AuthenticationResultSerializeHandler(Utf8JsonWriter writer, AuthenticationResult? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Code);
            // Serializing Code through the AuthenticationResultCode type info sends it through the
            // string enum converter, so it is written as a member name rather than a number.
            JsonSerializer.Serialize(writer, value.Code, AuthenticationResultCode);
            writer.WritePropertyName(PropName_Token);
            // Token is passed straight to TokenInfoSerializeHandler instead of going through
            // JsonSerializer, so the handler also receives a null Token.
            TokenInfoSerializeHandler(writer, value.Token);
            writer.WriteEndObject();
        }
        /// <summary>
        /// Only the token parameter is marked nullable; a JSON null for code does not fit the
        /// non-nullable enum parameter.
        /// </summary>
        private static JsonParameterInfoValues[] AuthenticationResultCtorParamInit() =>
        [
            new()
            {
                Name = "code",
                ParameterType = typeof(AuthenticationResultCode),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "token",
                ParameterType = typeof(TokenInfo),
                Position = 1,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = true,
            },
        ];

        /// <summary>
        /// Gets the <see cref="JsonTypeInfo{AuthenticationResultCode}"/> for the current context.
        /// </summary>
        public JsonTypeInfo<AuthenticationResultCode> AuthenticationResultCode
        {
            // Caches the enum metadata on first access. AuthenticationResultSerializeHandler reads
            // this property each time it writes Code.
            get => _AuthenticationResultCode ??= (JsonTypeInfo<AuthenticationResultCode>)Options.GetTypeInfo(typeof(AuthenticationResultCode));
        }

        private JsonTypeInfo<AuthenticationResultCode> Create_AuthenticationResultCode(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<AuthenticationResultCode>(options, out JsonTypeInfo<AuthenticationResultCode> jsonTypeInfo))
            {
                // Wraps a JsonStringEnumConverter, which writes enum values as their member names
                // and by default also accepts integer values when reading.
                JsonConverter converter = ExpandConverter(typeof(AuthenticationResultCode), new JsonStringEnumConverter<AuthenticationResultCode>(), options, true);
                // Builds value-style metadata that has no property list, because the converter
                // handles the enum as a single JSON value.
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<AuthenticationResultCode>(options, converter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Gets the <see cref="JsonTypeInfo{TokenInfo}"/> for the current context.
        /// </summary>
        public JsonTypeInfo<TokenInfo> TokenInfo
        {
            // Caches the TokenInfo metadata on first access, in the same way as the other
            // type-info properties in this context.
            get => _TokenInfo ??= (JsonTypeInfo<TokenInfo>)Options.GetTypeInfo(typeof(TokenInfo));
        }
    }
}
