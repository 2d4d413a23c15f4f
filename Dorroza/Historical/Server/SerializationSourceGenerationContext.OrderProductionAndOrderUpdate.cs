/*
 * Describes to System.Text.Json how to read and write the OrderProduction and OrderUpdate types
 * through fixed, typed accessors instead of reflecting over their members at run time.
 * OrderProductionPropInit lists the thirteen OrderProduction properties.
 * OrderProductionSerializeHandler writes those same thirteen values straight to a Utf8JsonWriter,
 * in the same order. The OrderUpdate property caches the contract that the options resolve for
 * OrderUpdate. Create_OrderUpdate builds that contract, wires in OrderUpdatePropInit and
 * OrderUpdateSerializeHandler, and marks this context as the resolver that produced it.
 */
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Dorroza.Historical.Server;
using Dorroza.Historical.Site;

namespace Dorroza.Historical.Server
{
    internal partial class SerializationSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds a new array on each call for the options passed in. An entry's index sets the
        /// order in which the metadata path reads and writes that property, so this order should
        /// stay in step with the write order in OrderProductionSerializeHandler.
        /// </summary>
        private static JsonPropertyInfo[] OrderProductionPropInit(JsonSerializerOptions options)
        {
            // There are thirteen slots, one per property below. Adding a property means raising
            // this size and filling the new index; a slot that is never filled stays null.
            var properties = new JsonPropertyInfo[13];
            // Index 0 is the Guid Order. Each getter and setter casts the boxed object to
            // OrderProduction, so passing any other type throws InvalidCastException. Because the
            // lambdas are static, they capture no state.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<global::System.Guid>
            {
                // These settings are shared by every entry below: a public, non-virtual property
                // with no converter of its own, so the options pick a converter by the property's
                // type. There is also no per-property ignore, include, extension-data or
                // number-handling override.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Historical.Site.OrderProduction),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Historical.Site.OrderProduction)obj).Order,
                Setter = static (obj, value) => ((global::Dorroza.Historical.Site.OrderProduction)obj).Order = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Order",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Historical.Site.OrderProduction).GetProperty("Order", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(global::System.Guid), global::System.Array.Empty<global::System.Type>(), null),
            });
            // CanceledTime is the first of the DateTimeOffset? entries. Whether a null value is
            // written or skipped rests on the options' DefaultIgnoreCondition, because this entry
            // sets no ignore condition of its own.
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<global::System.DateTimeOffset?>
            {
                // The attribute provider factory runs only when attribute data is asked for. It
                // looks the property up by its exact name and type, with no index parameters,
                // whether public or not. If a property is renamed or retyped without updating the
                // name string and type here, the lookup returns null.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Historical.Site.OrderProduction),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Historical.Site.OrderProduction)obj).CanceledTime,
                Setter = static (obj, value) => ((global::Dorroza.Historical.Site.OrderProduction)obj).CanceledTime = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "CanceledTime",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Historical.Site.OrderProduction).GetProperty("CanceledTime", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(global::System.DateTimeOffset?), global::System.Array.Empty<global::System.Type>(), null),
            });
            // ChangedTime is a non-nullable DateTimeOffset, so every instance has a concrete value
            // to write and JSON null cannot be read into it.
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<global::System.DateTimeOffset>
            {
                // PropertyName is the member name. With JsonPropertyName null, the JSON name is
                // that member name after any naming policy set in the options.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Historical.Site.OrderProduction),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Historical.Site.OrderProduction)obj).ChangedTime,
                Setter = static (obj, value) => ((global::Dorroza.Historical.Site.OrderProduction)obj).ChangedTime = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ChangedTime",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Historical.Site.OrderProduction).GetProperty("ChangedTime", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(global::System.DateTimeOffset), global::System.Array.Empty<global::System.Type>(), null),
            });
            // ExpectedFinishTime is non-nullable, like ChangedTime.
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<global::System.DateTimeOffset>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Historical.Site.OrderProduction),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Historical.Site.OrderProduction)obj).ExpectedFinishTime,
                Setter = static (obj, value) => ((global::Dorroza.Historical.Site.OrderProduction)obj).ExpectedFinishTime = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ExpectedFinishTime",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Historical.Site.OrderProduction).GetProperty("ExpectedFinishTime", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(global::System.DateTimeOffset), global::System.Array.Empty<global::System.Type>(), null),
            });
            // ExpectedReleaseTime is a non-nullable DateTimeOffset and is handled the same way as
            // ExpectedFinishTime.
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<global::System.DateTimeOffset>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Historical.Site.OrderProduction),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Historical.Site.OrderProduction)obj).ExpectedReleaseTime,
                Setter = static (obj, value) => ((global::Dorroza.Historical.Site.OrderProduction)obj).ExpectedReleaseTime = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ExpectedReleaseTime",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Historical.Site.OrderProduction).GetProperty("ExpectedReleaseTime", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(global::System.DateTimeOffset), global::System.Array.Empty<global::System.Type>(), null),
            });
            // ExpectedStartTime is the last of the non-nullable expected times. Indexes 3 to 5
            // appear in this order here and are written in this order in the serialize handler.
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<global::System.DateTimeOffset>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Historical.Site.OrderProduction),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Historical.Site.OrderProduction)obj).ExpectedStartTime,
                Setter = static (obj, value) => ((global::Dorroza.Historical.Site.OrderProduction)obj).ExpectedStartTime = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ExpectedStartTime",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Historical.Site.OrderProduction).GetProperty("ExpectedStartTime", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(global::System.DateTimeOffset), global::System.Array.Empty<global::System.Type>(), null),
            });
            // FinishedTime is nullable, so it can carry JSON null in either direction.
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<global::System.DateTimeOffset?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Historical.Site.OrderProduction),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Historical.Site.OrderProduction)obj).FinishedTime,
                Setter = static (obj, value) => ((global::Dorroza.Historical.Site.OrderProduction)obj).FinishedTime = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "FinishedTime",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Historical.Site.OrderProduction).GetProperty("FinishedTime", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(global::System.DateTimeOffset?), global::System.Array.Empty<global::System.Type>(), null),
            });
            // ManuallyReleased is the only bool entry and travels as JSON true or false.
            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Historical.Site.OrderProduction),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Historical.Site.OrderProduction)obj).ManuallyReleased,
                Setter = static (obj, value) => ((global::Dorroza.Historical.Site.OrderProduction)obj).ManuallyReleased = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ManuallyReleased",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Historical.Site.OrderProduction).GetProperty("ManuallyReleased", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            });
            // ReadyTime is a nullable DateTimeOffset, like CanceledTime.
            properties[8] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<global::System.DateTimeOffset?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Historical.Site.OrderProduction),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Historical.Site.OrderProduction)obj).ReadyTime,
                Setter = static (obj, value) => ((global::Dorroza.Historical.Site.OrderProduction)obj).ReadyTime = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ReadyTime",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Historical.Site.OrderProduction).GetProperty("ReadyTime", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(global::System.DateTimeOffset?), global::System.Array.Empty<global::System.Type>(), null),
            });
            // ReleasedTime is nullable, like ReadyTime.
            properties[9] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<global::System.DateTimeOffset?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Historical.Site.OrderProduction),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Historical.Site.OrderProduction)obj).ReleasedTime,
                Setter = static (obj, value) => ((global::Dorroza.Historical.Site.OrderProduction)obj).ReleasedTime = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ReleasedTime",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Historical.Site.OrderProduction).GetProperty("ReleasedTime", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(global::System.DateTimeOffset?), global::System.Array.Empty<global::System.Type>(), null),
            });
            // StartedTime is nullable.
            properties[10] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<global::System.DateTimeOffset?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Historical.Site.OrderProduction),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Historical.Site.OrderProduction)obj).StartedTime,
                Setter = static (obj, value) => ((global::Dorroza.Historical.Site.OrderProduction)obj).StartedTime = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "StartedTime",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Historical.Site.OrderProduction).GetProperty("StartedTime", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(global::System.DateTimeOffset?), global::System.Array.Empty<global::System.Type>(), null),
            });
            // SyncTime is non-nullable, so it is always written as a date string, never as null.
            properties[11] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<global::System.DateTimeOffset>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Historical.Site.OrderProduction),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Historical.Site.OrderProduction)obj).SyncTime,
                Setter = static (obj, value) => ((global::Dorroza.Historical.Site.OrderProduction)obj).SyncTime = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "SyncTime",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Historical.Site.OrderProduction).GetProperty("SyncTime", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(global::System.DateTimeOffset), global::System.Array.Empty<global::System.Type>(), null),
            });
            // FulfilledTime sits at the last index, 12, and is also the last property the
            // serialize handler writes.
            properties[12] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<global::System.DateTimeOffset?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Historical.Site.OrderProduction),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Historical.Site.OrderProduction)obj).FulfilledTime,
                Setter = static (obj, value) => ((global::Dorroza.Historical.Site.OrderProduction)obj).FulfilledTime = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "FulfilledTime",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Historical.Site.OrderProduction).GetProperty("FulfilledTime", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(global::System.DateTimeOffset?), global::System.Array.Empty<global::System.Type>(), null),
            });
            // Hands back the filled array. The caller owns it, since a new one is built on each
            // call.
            return properties;
        }

        /// <summary>
        /// Writes an OrderProduction straight to the writer using the PropName_ names, without
        /// walking the metadata array. Non-nullable values use the typed writer methods. Nullable
        /// dates go through JsonSerializer with the NullableDateTimeOffset contract.
        /// </summary>
        private void OrderProductionSerializeHandler(Utf8JsonWriter writer, global::Dorroza.Historical.Site.OrderProduction? value)
        {
            // A null instance becomes a single JSON null and not an empty object.
            if (value == null)
            {
                writer.WriteNullValue();
                // Returning here, before WriteStartObject, keeps start and end object calls
                // paired.
                return;
            }
            // All thirteen properties are written between here and WriteEndObject on every call,
            // including those holding null; this path skips none.
            writer.WriteStartObject();
            // Utf8JsonWriter writes a Guid as a quoted 36-character hyphenated string.
            writer.WriteString(PropName_Order, value.Order);
            // The name is written on its own, followed by one value from the serializer call. With
            // writer validation on, a name left without a value makes the next write throw
            // InvalidOperationException.
            writer.WritePropertyName(PropName_CanceledTime);
            // NullableDateTimeOffset is this context's contract for DateTimeOffset?. A null
            // CanceledTime becomes JSON null, and a set value becomes a date string.
            JsonSerializer.Serialize(writer, value.CanceledTime, NullableDateTimeOffset);
            // WriteString with a DateTimeOffset writes one name and value in a single call, as an
            // ISO 8601 string that includes the offset.
            writer.WriteString(PropName_ChangedTime, value.ChangedTime);
            writer.WriteString(PropName_ExpectedFinishTime, value.ExpectedFinishTime);
            writer.WriteString(PropName_ExpectedReleaseTime, value.ExpectedReleaseTime);
            writer.WriteString(PropName_ExpectedStartTime, value.ExpectedStartTime);
            // FinishedTime uses the same two-step name-then-serialize pattern as CanceledTime,
            // because it may be null.
            writer.WritePropertyName(PropName_FinishedTime);
            JsonSerializer.Serialize(writer, value.FinishedTime, NullableDateTimeOffset);
            // ManuallyReleased is written as a literal true or false.
            writer.WriteBoolean(PropName_ManuallyReleased, value.ManuallyReleased);
            // ReadyTime is nullable, so it uses the name-then-serialize pattern.
            writer.WritePropertyName(PropName_ReadyTime);
            JsonSerializer.Serialize(writer, value.ReadyTime, NullableDateTimeOffset);
            // ReleasedTime is also nullable.
            writer.WritePropertyName(PropName_ReleasedTime);
            JsonSerializer.Serialize(writer, value.ReleasedTime, NullableDateTimeOffset);
            // StartedTime is also nullable.
            writer.WritePropertyName(PropName_StartedTime);
            JsonSerializer.Serialize(writer, value.StartedTime, NullableDateTimeOffset);
            // SyncTime is the last non-nullable date and uses the single-call WriteString.
            writer.WriteString(PropName_SyncTime, value.SyncTime);
            // FulfilledTime is written last, matching its place at index 12 in the metadata array.
            writer.WritePropertyName(PropName_FulfilledTime);
            JsonSerializer.Serialize(writer, value.FulfilledTime, NullableDateTimeOffset);
            // This closes the object opened by WriteStartObject. Any property added later has to
            // be written before this line.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public JsonTypeInfo<global::Dorroza.Historical.Site.OrderUpdate> OrderUpdate
        {
            // Fills _OrderUpdate on first access through Options.GetTypeInfo, and later reads
            // return the cached value. The cast expects the resolver to return a
            // JsonTypeInfo<OrderUpdate> and throws InvalidCastException otherwise. If two threads
            // arrive at once, each may resolve, and the later assignment is the one kept.
            get => _OrderUpdate ??= (JsonTypeInfo<global::Dorroza.Historical.Site.OrderUpdate>)Options.GetTypeInfo(typeof(global::Dorroza.Historical.Site.OrderUpdate));
        }

        /// <summary>
        /// Builds the OrderUpdate contract for the given options. The properties and the fast write
        /// path are attached here but created only when the serializer asks for them.
        /// </summary>
        private JsonTypeInfo<global::Dorroza.Historical.Site.OrderUpdate> Create_OrderUpdate(JsonSerializerOptions options)
        {
            // When this call returns true, the jsonTypeInfo it supplies is used unchanged, and the
            // object metadata below is never built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Historical.Site.OrderUpdate>(options, out JsonTypeInfo<global::Dorroza.Historical.Site.OrderUpdate> jsonTypeInfo))
            {
                // This branch runs only when no such converter contract was supplied.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, new JsonObjectInfoValues<global::Dorroza.Historical.Site.OrderUpdate>
                {
                    // Reading creates an instance with the parameterless constructor and then sets
                    // its properties. No constructor parameters are bound, because both
                    // parameterized settings are null. The property initializer ignores its
                    // argument and calls OrderUpdatePropInit with the captured options.
                    ObjectCreator = () => new global::Dorroza.Historical.Site.OrderUpdate(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => OrderUpdatePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::Dorroza.Historical.Site.OrderUpdate).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = OrderUpdateSerializeHandler
                });
                // This leaves number handling at the default, so the options decide it.
                jsonTypeInfo.NumberHandling = default;
            }
            // Runs on both branches, so either contract records this context as its originating
            // resolver.
            jsonTypeInfo.OriginatingResolver = this;
            // The caller receives either the converter-based contract or the object contract built
            // above.
            return jsonTypeInfo;
        }
    }
}
