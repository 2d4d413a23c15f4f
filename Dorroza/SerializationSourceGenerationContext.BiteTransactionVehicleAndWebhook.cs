/*
 * Supplies System.Text.Json contract metadata for the Bite webhook payload types, as one part of a
 * partial serializer context. BiteVehicle and BiteWebhook each get a public property that lazily
 * fetches their JsonTypeInfo through Options, a Create_ method that assembles object metadata, a
 * PropInit method that lists every property with typed getter and setter delegates, and a direct
 * write handler. BiteTransaction gets only the property list and the write handler here. The write
 * handlers emit properties in a fixed order without reading the property list, so the two must be
 * changed together. The webhook handler nests its Data object by calling BiteDataSerializeHandler
 * directly, and OloBasketDonation metadata is exposed through the same lazy-property pattern.
 */
#pragma warning disable CS0162
#pragma warning disable CS0219

using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace Dorroza
{
    /// <inheritdoc />
    internal partial class SerializationSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the six BiteTransaction property descriptors, in the same order that
        /// BiteTransactionSerializeHandler writes them. Each call allocates a new array and new
        /// descriptors bound to the given options.
        /// </summary>
        private static JsonPropertyInfo[] BiteTransactionPropInit(JsonSerializerOptions options)
        {
            // The length must equal the number of descriptors filled in below; a smaller array
            // throws IndexOutOfRangeException, and a larger one leaves null slots.
            var properties = new JsonPropertyInfo[6];

            // The getter and setter cast the incoming object to BiteTransaction, so passing any
            // other type throws InvalidCastException. JsonPropertyName is null, so the JSON name
            // comes from the CLR name, after any naming policy in options.
            // AttributeProviderFactory runs a reflection lookup, matched by name and string return
            // type, only when attributes are requested.
            var info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction)obj).CardType,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction)obj).CardType = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CardType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction).GetProperty("CardType", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            // CreatePropertyInfo binds the plain descriptor values to the options, which supply
            // the string converter because Converter is null.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            // Marks CardType as non-nullable in both directions. With RespectNullableAnnotations
            // enabled, writing a null CardType or reading JSON null into it then fails. With that
            // option off, these flags change nothing.
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            var info1 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction)obj).TransactionType,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction)obj).TransactionType = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TransactionType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction).GetProperty("TransactionType", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            // Amount is an int, so the null-forgiving operator in the setter has no effect, and a
            // JSON null for it fails conversion instead of being stored.
            var info2 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction)obj).Amount,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction)obj).Amount = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Amount",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction).GetProperty("Amount", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
            };
            // No nullability flags are set because a value type can never hold null.
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            var info3 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction)obj).LastFour,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction)obj).LastFour = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LastFour",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction).GetProperty("LastFour", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Unlike the other string properties, LastFour keeps the default nullability flags, so
            // null is accepted on read and write even when annotations are respected.
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            var info4 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction)obj).Gateway,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction)obj).Gateway = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Gateway",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction).GetProperty("Gateway", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Gateway is non-nullable in both directions, like CardType.
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);
            properties[4].IsGetNullable = false;
            properties[4].IsSetNullable = false;

            var info5 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction)obj).CardEntryMethod,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction)obj).CardEntryMethod = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CardEntryMethod",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction).GetProperty("CardEntryMethod", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            // CardEntryMethod also rejects null when annotations are respected, which makes
            // LastFour the only string that allows it.
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);
            properties[5].IsGetNullable = false;
            properties[5].IsSetNullable = false;

            return properties;
        }

        /// <summary>
        /// Writes a BiteTransaction straight to the writer in a fixed order: CardType,
        /// TransactionType, Amount, LastFour, Gateway, CardEntryMethod. It ignores the descriptors
        /// from BiteTransactionPropInit, so a property added or renamed there must also be added or
        /// renamed here.
        /// </summary>
        private void BiteTransactionSerializeHandler(Utf8JsonWriter writer, global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteTransaction? value)
        {
            // A null instance becomes a JSON null value rather than an empty object, and it still
            // counts as exactly one value for the caller.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // When the string is null, WriteString writes the property with a JSON null value
            // instead of omitting it. For example, a null LastFour produces a LastFour entry set
            // to null.
            writer.WriteString(PropName_CardType, value.CardType);
            writer.WriteString(PropName_TransactionType, value.TransactionType);
            // Writes Amount as a bare JSON number, so 1250 appears as 1250 and not as the string
            // "1250".
            writer.WriteNumber(PropName_Amount, value.Amount);
            writer.WriteString(PropName_LastFour, value.LastFour);
            writer.WriteString(PropName_Gateway, value.Gateway);
            writer.WriteString(PropName_CardEntryMethod, value.CardEntryMethod);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteVehicle> BiteVehicle
        {
            // Resolves the metadata once through Options and stores it in _BiteVehicle, so later
            // reads skip the lookup. The cast throws if Options returns metadata for a different
            // type.
            get => _BiteVehicle ??= (JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteVehicle>)Options.GetTypeInfo(typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteVehicle));
        }

        /// <summary>
        /// Builds BiteVehicle metadata for the given options. The result comes from
        /// TryGetTypeInfoForRuntimeCustomConverter when that helper returns true, and from the
        /// object description below otherwise.
        /// </summary>
        private JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteVehicle> Create_BiteVehicle(JsonSerializerOptions options)
        {
            // When the helper returns true, its jsonTypeInfo is used as-is and none of the object
            // metadata below is created.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteVehicle>(options, out JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteVehicle> jsonTypeInfo))
            {
                // The property initializer captures options and ignores its own argument, so
                // BiteVehiclePropInit runs only when the library first needs the property list.
                // The constructor attribute lookup is deferred in the same way.
                var objectInfo = new JsonObjectInfoValues<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteVehicle>
                {
                    // Deserialization creates an empty instance with the parameterless constructor
                    // and then assigns properties through the descriptor setters. No parameterized
                    // constructor is described, so none is used.
                    ObjectCreator = static () => new global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteVehicle(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => BiteVehiclePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteVehicle).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = BiteVehicleSerializeHandler
                };

                // Combines the object description with the options into typed metadata that the
                // library can use for both reading and writing.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteVehicle>(options, objectInfo);
                // A null value leaves number handling to whatever the options specify.
                jsonTypeInfo.NumberHandling = null;
            }

            // Set on both branches, so metadata from the helper is also attributed to this
            // context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Describes the three BiteVehicle strings, Make, Model and Color, all marked non-nullable,
        /// in the same order that BiteVehicleSerializeHandler writes them.
        /// </summary>
        private static JsonPropertyInfo[] BiteVehiclePropInit(JsonSerializerOptions options)
        {
            // Must stay equal to the three descriptors assigned below.
            var properties = new JsonPropertyInfo[3];

            // The property is located by name and string type only when attributes are requested.
            // Renaming Make requires changing this literal, the cast lambdas and the handler
            // together.
            var info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteVehicle),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteVehicle)obj).Make,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteVehicle)obj).Make = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Make",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteVehicle).GetProperty("Make", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Make rejects null on read and write only when RespectNullableAnnotations is enabled.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            var info1 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteVehicle),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteVehicle)obj).Model,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteVehicle)obj).Model = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Model",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteVehicle).GetProperty("Model", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            var info2 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteVehicle),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteVehicle)obj).Color,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteVehicle)obj).Color = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Color",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteVehicle).GetProperty("Color", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Color follows the same non-null rule as Make and Model.
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            properties[2].IsGetNullable = false;
            properties[2].IsSetNullable = false;

            return properties;
        }

        /// <summary>
        /// Writes a BiteVehicle as an object holding Make, Model and Color in that order. A null
        /// string among them is written as a JSON null value, and a null vehicle becomes a single
        /// JSON null.
        /// </summary>
        private void BiteVehicleSerializeHandler(Utf8JsonWriter writer, global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteVehicle? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // The start and end calls must stay paired, or the writer's depth no longer matches
            // and later writes fail validation.
            writer.WriteStartObject();
            writer.WriteString(PropName_Make, value.Make);
            writer.WriteString(PropName_Model, value.Model);
            writer.WriteString(PropName_Color, value.Color);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteWebhook> BiteWebhook
        {
            // Uses the same one-time lookup as BiteVehicle, stored in _BiteWebhook. Until the
            // first read, no webhook metadata exists on this context instance.
            get => _BiteWebhook ??= (JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteWebhook>)Options.GetTypeInfo(typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteWebhook));
        }

        /// <summary>
        /// Mirrors Create_BiteVehicle for the webhook envelope: helper-provided metadata wins, and
        /// otherwise object metadata is built with a parameterless creator, a lazy property list
        /// and BiteWebhookSerializeHandler.
        /// </summary>
        private JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteWebhook> Create_BiteWebhook(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteWebhook>(options, out JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteWebhook> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteWebhook>
                {
                    // Data is not set here, so a JSON payload without Data leaves whatever the
                    // BiteWebhook constructor assigns.
                    ObjectCreator = static () => new global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteWebhook(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => BiteWebhookPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteWebhook).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = BiteWebhookSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteWebhook>(options, objectInfo);
                // A null value defers number handling to the options.
                jsonTypeInfo.NumberHandling = null;
            }

            // Records this context as the resolver for either branch's result.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Describes the two envelope properties: the Event string and the nested Data object, both
        /// non-nullable.
        /// </summary>
        private static JsonPropertyInfo[] BiteWebhookPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[2];

            var info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteWebhook),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteWebhook)obj).Event,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteWebhook)obj).Event = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Event",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteWebhook).GetProperty("Event", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            // Data is typed BiteData, and because Converter is null, the options resolve the
            // BiteData converter when this descriptor is bound.
            var info1 = new JsonPropertyInfoValues<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteData>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteWebhook),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteWebhook)obj).Data,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteWebhook)obj).Data = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Data",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteWebhook).GetProperty("Data", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteData), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Binding here looks up BiteData metadata through the options, so that type must be
            // resolvable whenever the webhook's properties are first requested.
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            // With annotations respected, a JSON object whose Data is null is rejected on read,
            // and a webhook whose Data is null fails on write.
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            return properties;
        }

        /// <summary>
        /// Writes the envelope as an object holding Event and then Data. It does not look up Data
        /// metadata but hands the nested value straight to BiteDataSerializeHandler.
        /// </summary>
        private void BiteWebhookSerializeHandler(Utf8JsonWriter writer, global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteWebhook? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // A null Event is written as a JSON null value, not left out.
            writer.WriteString(PropName_Event, value.Event);
            // Only the property name is written here, so the next call must write exactly one
            // complete value, or the writer is left expecting a value when the object ends.
            writer.WritePropertyName(PropName_Data);
            // The nested object is written with the same writer and at the same depth as the
            // envelope, so its output sits directly inside the Data entry.
            BiteDataSerializeHandler(writer, value.Data);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloBasketDonation> OloBasketDonation
        {
            // Fetches OloBasketDonation metadata through Options on first read and caches it in
            // _OloBasketDonation, as the Bite properties above do.
            get => _OloBasketDonation ??= (JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloBasketDonation>)Options.GetTypeInfo(typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloBasketDonation));
        }
    }
}
#pragma warning restore CS0162
#pragma warning restore CS0219
