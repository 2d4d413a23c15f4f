/*
 * Supplies System.Text.Json metadata and direct writers for the Site OrderItem,
 * OrderItemProduction and OrderProduction types on this serializer context. Each public
 * JsonTypeInfo property looks its metadata up once through Options.GetTypeInfo and keeps it in a
 * backing field. Each Create_ method builds object metadata unless the runtime converter helper
 * supplies one, wiring in a parameterless constructor, a lazily run property initializer and a
 * serialize handler. The serialize handlers write objects property by property to a
 * Utf8JsonWriter, passing nullable values to the NullableDateTimeOffset and NullableInt32 type
 * infos. The OrderItemProduction property metadata gives getters and setters for its ten
 * properties.
 */
#pragma warning disable CS0162
#pragma warning disable CS0219
#pragma warning disable CS8618
#pragma warning disable CS8714
#pragma warning disable IL2026
#pragma warning disable IL3050
#pragma warning disable SYSLIB1104

namespace Dorroza.Historical.Server
{
    using global::Dorroza.Historical.Site;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.CodeDom.Compiler;
    using global::System.Diagnostics;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Runtime.CompilerServices;
    using global::System.Text.Encodings.Web;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;
    using Site = global::Dorroza.Historical.Site;

    /// <summary>
    /// Source-generated JSON serialization metadata for my types.
    /// </summary>
    internal partial class SerializationSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Writes one OrderItem as a JSON object straight to the writer, without going through a
        /// converter; the order of the calls below is the order of the properties in the output,
        /// and every property is written whether or not it holds a default or null value.
        /// </summary>
        private void OrderItemSerializeHandler(Utf8JsonWriter writer, Site.OrderItem? value)
        {
            if (value == null)
            {
                // A null item becomes the JSON literal null in place of an object; returning here
                // keeps the later member reads from dereferencing null and leaves no object opened
                // on the writer.
                writer.WriteNullValue();
                return;
            }

            // Every property write below needs this open object; the matching WriteEndObject at
            // the end must stay, or the writer is left inside an unclosed object.
            writer.WriteStartObject();
            // String members go through WriteString, which writes the JSON null literal when the
            // string is null, so a missing Id appears as "Id": null rather than being omitted.
            writer.WriteString(PropName_Id, value.Id);
            writer.WriteBoolean(PropName_ExcludedFromTiming, value.ExcludedFromTiming);
            writer.WriteBoolean(PropName_Ignored, value.Ignored);
            // Nullable members are written in two steps, the name here and then a single value
            // from JsonSerializer.Serialize with the matching type info; the two calls must stay
            // adjacent, since a property name followed by anything other than one value makes the
            // writer throw.
            writer.WritePropertyName(PropName_InitialExpectedFinishTime);
            // With NullableDateTimeOffset, a value with no time produces null and a set one
            // produces an ISO 8601 string with its offset.
            JsonSerializer.Serialize(writer, value.InitialExpectedFinishTime, NullableDateTimeOffset);
            writer.WritePropertyName(PropName_InitialExpectedReleaseTime);
            JsonSerializer.Serialize(writer, value.InitialExpectedReleaseTime, NullableDateTimeOffset);
            writer.WritePropertyName(PropName_InitialExpectedStartTime);
            JsonSerializer.Serialize(writer, value.InitialExpectedStartTime, NullableDateTimeOffset);
            writer.WriteBoolean(PropName_IsExpoOnly, value.IsExpoOnly);
            writer.WritePropertyName(PropName_Item);
            // Item is a nullable int, so it comes out as a bare JSON number such as 42, or as null
            // when unset.
            JsonSerializer.Serialize(writer, value.Item, NullableInt32);
            writer.WriteString(PropName_Guest, value.Guest);
            writer.WritePropertyName(PropName_Modifiers);
            // The property name is already written, so ListOrderItemSerializeHandler has to emit
            // exactly one JSON value for the Modifiers list.
            ListOrderItemSerializeHandler(writer, value.Modifiers);
            writer.WriteString(PropName_Name, value.Name);
            writer.WriteString(PropName_Notes, value.Notes);
            // Position, Price and Quantity are written with WriteNumber as plain JSON numbers,
            // never as quoted strings.
            writer.WriteNumber(PropName_Position, value.Position);
            writer.WriteNumber(PropName_Price, value.Price);
            writer.WriteNumber(PropName_Quantity, value.Quantity);
            writer.WriteString(PropName_SourceGroupId, value.SourceGroupId);
            writer.WriteString(PropName_SourceId, value.SourceId);
            writer.WriteBoolean(PropName_WorkflowMatched, value.WorkflowMatched);
            writer.WriteString(PropName_WorkflowName, value.WorkflowName);
            writer.WritePropertyName(PropName_WorkflowNumber);
            // WorkflowNumber follows the same rule as Item: a number when set, null otherwise.
            JsonSerializer.Serialize(writer, value.WorkflowNumber, NullableInt32);
            writer.WriteEndObject();
        }

        /// <summary>
        /// The first read asks the options' resolver for the OrderItemProduction metadata and
        /// caches the cast result in _OrderItemProduction through ??=, so later reads return the
        /// cached object without another lookup.
        /// </summary>
        public JsonTypeInfo<OrderItemProduction> OrderItemProduction => _OrderItemProduction ??= (JsonTypeInfo<OrderItemProduction>)Options.GetTypeInfo(typeof(OrderItemProduction));

        /// <summary>
        /// Builds the OrderItemProduction metadata bound to the given options; the result is
        /// returned either from the converter helper or from the object description below.
        /// </summary>
        private JsonTypeInfo<OrderItemProduction> Create_OrderItemProduction(JsonSerializerOptions options)
        {
            // When the helper returns true, the jsonTypeInfo it hands back is used as is and none
            // of the object metadata below is built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<OrderItemProduction>(options, out JsonTypeInfo<OrderItemProduction> jsonTypeInfo))
            {
                // Instances are made with the parameterless constructor, no constructor parameters
                // are described, and the property list is produced only when first needed by
                // calling OrderItemProductionPropInit with the captured options, not the lambda's
                // own argument.
                JsonObjectInfoValues<OrderItemProduction> objectInfo = new()
                {
                    ObjectCreator = static () => new Site.OrderItemProduction(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => OrderItemProductionPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(OrderItemProduction).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = OrderItemProductionSerializeHandler
                };

                // SerializeHandler lets serialization write through
                // OrderItemProductionSerializeHandler directly, while reading relies on the
                // property metadata and the ObjectCreator.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<OrderItemProduction>(options, objectInfo);
                // A null NumberHandling sets no type-level number rule, so the options' own
                // setting applies to this type.
                jsonTypeInfo.NumberHandling = null;
            }

            // Marking this context as the originating resolver is done on both paths, including
            // the one where the helper supplied the metadata.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Describes the ten OrderItemProduction properties, each with a typed getter and setter
        /// that cast the boxed object to Site.OrderItemProduction, so the metadata can read and
        /// write them without reflection.
        /// </summary>
        private static JsonPropertyInfo[] OrderItemProductionPropInit(JsonSerializerOptions options)
        {
            // The array length must equal the number of infoN entries filled below; an index left
            // unset would leave a null entry in the list returned as property metadata.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[10];

            // A null JsonPropertyName means the JSON name comes from PropertyName with the
            // options' naming policy applied, and AttributeProviderFactory looks the property up
            // by reflection only when its attributes are requested.
            JsonPropertyInfoValues<global::System.Guid> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Site.OrderItemProduction),
                Converter = null,
                Getter = static obj => ((Site.OrderItemProduction)obj).OrderItem,
                Setter = static (obj, value) => ((Site.OrderItemProduction)obj).OrderItem = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "OrderItem",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Site.OrderItemProduction).GetProperty("OrderItem",
                    global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,
                    null,
                    typeof(global::System.Guid),
                    global::System.Array.Empty<global::System.Type>(),
                    null)
            };
            // CreatePropertyInfo ties each description to the same options the type metadata was
            // built with.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            // CanceledTime is a nullable DateTimeOffset; with IgnoreCondition null, an unset value
            // is written as null, never skipped.
            JsonPropertyInfoValues<global::System.Nullable<global::System.DateTimeOffset>> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Site.OrderItemProduction),
                Converter = null,
                Getter = static obj => ((Site.OrderItemProduction)obj).CanceledTime,
                Setter = static (obj, value) => ((Site.OrderItemProduction)obj).CanceledTime = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CanceledTime",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Site.OrderItemProduction).GetProperty("CanceledTime",
                    global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,
                    null,
                    typeof(global::System.Nullable<global::System.DateTimeOffset>),
                    global::System.Array.Empty<global::System.Type>(),
                    null)
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            // ExpectedFinishTime, ExpectedReleaseTime and ExpectedStartTime are non-nullable
            // DateTimeOffset values, so they are never written as null.
            JsonPropertyInfoValues<global::System.DateTimeOffset> info2 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Site.OrderItemProduction),
                Converter = null,
                Getter = static obj => ((Site.OrderItemProduction)obj).ExpectedFinishTime,
                Setter = static (obj, value) => ((Site.OrderItemProduction)obj).ExpectedFinishTime = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ExpectedFinishTime",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Site.OrderItemProduction).GetProperty("ExpectedFinishTime",
                    global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,
                    null,
                    typeof(global::System.DateTimeOffset),
                    global::System.Array.Empty<global::System.Type>(),
                    null)
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            JsonPropertyInfoValues<global::System.DateTimeOffset> info3 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Site.OrderItemProduction),
                Converter = null,
                Getter = static obj => ((Site.OrderItemProduction)obj).ExpectedReleaseTime,
                Setter = static (obj, value) => ((Site.OrderItemProduction)obj).ExpectedReleaseTime = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ExpectedReleaseTime",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Site.OrderItemProduction).GetProperty("ExpectedReleaseTime",
                    global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,
                    null,
                    typeof(global::System.DateTimeOffset),
                    global::System.Array.Empty<global::System.Type>(),
                    null)
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            JsonPropertyInfoValues<global::System.DateTimeOffset> info4 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Site.OrderItemProduction),
                Converter = null,
                Getter = static obj => ((Site.OrderItemProduction)obj).ExpectedStartTime,
                Setter = static (obj, value) => ((Site.OrderItemProduction)obj).ExpectedStartTime = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ExpectedStartTime",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Site.OrderItemProduction).GetProperty("ExpectedStartTime",
                    global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,
                    null,
                    typeof(global::System.DateTimeOffset),
                    global::System.Array.Empty<global::System.Type>(),
                    null)
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

            JsonPropertyInfoValues<global::System.Nullable<global::System.DateTimeOffset>> info5 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Site.OrderItemProduction),
                Converter = null,
                Getter = static obj => ((Site.OrderItemProduction)obj).FinishedTime,
                Setter = static (obj, value) => ((Site.OrderItemProduction)obj).FinishedTime = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FinishedTime",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Site.OrderItemProduction).GetProperty("FinishedTime",
                    global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,
                    null,
                    typeof(global::System.Nullable<global::System.DateTimeOffset>),
                    global::System.Array.Empty<global::System.Type>(),
                    null)
            };
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);

            // ManuallyReleased is the only bool among the ten properties.
            JsonPropertyInfoValues<bool> info6 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Site.OrderItemProduction),
                Converter = null,
                Getter = static obj => ((Site.OrderItemProduction)obj).ManuallyReleased,
                Setter = static (obj, value) => ((Site.OrderItemProduction)obj).ManuallyReleased = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ManuallyReleased",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Site.OrderItemProduction).GetProperty("ManuallyReleased",
                    global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,
                    null,
                    typeof(global::System.Boolean),
                    global::System.Array.Empty<global::System.Type>(),
                    null)
            };
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);

            // ReleasedTime, like FinishedTime and StartedTime, is nullable and written as null
            // when unset.
            JsonPropertyInfoValues<global::System.Nullable<global::System.DateTimeOffset>> info7 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Site.OrderItemProduction),
                Converter = null,
                Getter = static obj => ((Site.OrderItemProduction)obj).ReleasedTime,
                Setter = static (obj, value) => ((Site.OrderItemProduction)obj).ReleasedTime = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ReleasedTime",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Site.OrderItemProduction).GetProperty("ReleasedTime",
                    global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,
                    null,
                    typeof(global::System.Nullable<global::System.DateTimeOffset>),
                    global::System.Array.Empty<global::System.Type>(),
                    null)
            };
            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);

            JsonPropertyInfoValues<global::System.Nullable<global::System.DateTimeOffset>> info8 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Site.OrderItemProduction),
                Converter = null,
                Getter = static obj => ((Site.OrderItemProduction)obj).StartedTime,
                Setter = static (obj, value) => ((Site.OrderItemProduction)obj).StartedTime = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "StartedTime",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Site.OrderItemProduction).GetProperty("StartedTime",
                    global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,
                    null,
                    typeof(global::System.Nullable<global::System.DateTimeOffset>),
                    global::System.Array.Empty<global::System.Type>(),
                    null)
            };
            properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info8);

            // SyncTime is the last of the ten entries and fills index 9, the final slot of the
            // array.
            JsonPropertyInfoValues<global::System.DateTimeOffset> info9 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Site.OrderItemProduction),
                Converter = null,
                Getter = static obj => ((Site.OrderItemProduction)obj).SyncTime,
                Setter = static (obj, value) => ((Site.OrderItemProduction)obj).SyncTime = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SyncTime",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Site.OrderItemProduction).GetProperty("SyncTime",
                    global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance,
                    null,
                    typeof(global::System.DateTimeOffset),
                    global::System.Array.Empty<global::System.Type>(),
                    null)
            };
            properties[9] = JsonMetadataServices.CreatePropertyInfo(options, info9);

            // The array order, index 0 through 9, sets the order in which the properties are
            // listed in the metadata.
            return properties;
        }

        /// <summary>
        /// Writes an OrderItemProduction with the same ten properties, in the same order, as
        /// OrderItemProductionPropInit describes, so a property added to one and not the other
        /// would be written but not read, or read but not written.
        /// </summary>
        private void OrderItemProductionSerializeHandler(Utf8JsonWriter writer, Site.OrderItemProduction? value)
        {
            if (value == null)
            {
                // Null gives the JSON literal null and returns before any object is opened.
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // WriteString with a Guid writes it as a quoted string in the standard hyphenated
            // form.
            writer.WriteString(PropName_OrderItem, value.OrderItem);
            writer.WritePropertyName(PropName_CanceledTime);
            // Nullable times go through JsonSerializer.Serialize so an empty CanceledTime yields
            // "CanceledTime": null.
            JsonSerializer.Serialize(writer, value.CanceledTime, NullableDateTimeOffset);
            // Non-nullable times are written with WriteString, which formats a DateTimeOffset
            // directly as an ISO 8601 string with its offset, with no serializer call or null
            // check.
            writer.WriteString(PropName_ExpectedFinishTime, value.ExpectedFinishTime);
            writer.WriteString(PropName_ExpectedReleaseTime, value.ExpectedReleaseTime);
            writer.WriteString(PropName_ExpectedStartTime, value.ExpectedStartTime);
            writer.WritePropertyName(PropName_FinishedTime);
            JsonSerializer.Serialize(writer, value.FinishedTime, NullableDateTimeOffset);
            writer.WriteBoolean(PropName_ManuallyReleased, value.ManuallyReleased);
            writer.WritePropertyName(PropName_ReleasedTime);
            JsonSerializer.Serialize(writer, value.ReleasedTime, NullableDateTimeOffset);
            writer.WritePropertyName(PropName_StartedTime);
            JsonSerializer.Serialize(writer, value.StartedTime, NullableDateTimeOffset);
            // SyncTime is written last, directly before the object is closed.
            writer.WriteString(PropName_SyncTime, value.SyncTime);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Same caching pattern as the OrderItemProduction property: one lookup through
        /// Options.GetTypeInfo, then the cast result kept in _OrderProduction.
        /// </summary>
        public JsonTypeInfo<OrderProduction> OrderProduction => _OrderProduction ??= (JsonTypeInfo<OrderProduction>)Options.GetTypeInfo(typeof(OrderProduction));

        /// <summary>
        /// Builds the OrderProduction metadata on the same pattern as Create_OrderItemProduction,
        /// with its own property initializer and serialize handler.
        /// </summary>
        private JsonTypeInfo<OrderProduction> Create_OrderProduction(JsonSerializerOptions options)
        {
            // When the helper returns true, the jsonTypeInfo it hands back is used and no object
            // metadata is built here.
            if (!TryGetTypeInfoForRuntimeCustomConverter<OrderProduction>(options, out JsonTypeInfo<OrderProduction> jsonTypeInfo))
            {
                // The properties are created only when first needed, by OrderProductionPropInit
                // with the captured options, and new instances use the parameterless constructor.
                JsonObjectInfoValues<OrderProduction> objectInfo = new()
                {
                    ObjectCreator = static () => new Site.OrderProduction(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => OrderProductionPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(OrderProduction).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = OrderProductionSerializeHandler
                };

                // CreateObjectInfo binds the description to the options passed in, not to this
                // context's own Options.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<OrderProduction>(options, objectInfo);
                // A null NumberHandling leaves number handling for OrderProduction to the options.
                jsonTypeInfo.NumberHandling = null;
            }

            // Both paths return metadata tagged with this context as its originating resolver.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
