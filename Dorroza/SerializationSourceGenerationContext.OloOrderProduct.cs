/*
 * Describes to System.Text.Json how to read and write an order product, its custom values and its
 * modifiers, using typed delegates instead of reflecting over members at run time. For each type,
 * a PropInit method builds one JsonPropertyInfo per property. A Create_ method wraps those into a
 * JsonTypeInfo, unless TryGetTypeInfoForRuntimeCustomConverter hands one back. A SerializeHandler
 * writes an instance straight to a Utf8JsonWriter. The public properties return JsonTypeInfo
 * objects that are fetched once through Options.GetTypeInfo and then kept in backing fields. Each
 * PropInit array and its SerializeHandler list the same properties in the same order, so a hand
 * edit to one should be matched in the other.
 */
#pragma warning disable CS8669
#nullable enable annotations
#nullable disable warnings
// Suppress warnings about [Obsolete] member usage in generated code.
#pragma warning disable CS0612, CS0618

namespace Dorroza
{
    internal partial class SerializationSourceGenerationContext
    {
        /// <summary>
        /// Returns the eight property descriptors for the order product. The serializer uses them
        /// for all deserialization and for any serialization that does not go through the direct
        /// handler below. The method is static and reads only the options, so every call builds a
        /// fresh array.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] OloOrderProductPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The length must equal the number of descriptors filled in below. A slot left empty
            // would stay null, and a ninth assignment would throw IndexOutOfRangeException. Array
            // order is the order in which metadata-based serialization emits the properties.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[8];

            // ProductId is a long with Converter left null, so the library picks the converter for
            // long from the options. The getter and setter casts hold because the library only
            // calls them on instances of DeclaringType.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<long>
            {
                // These flags describe the CLR member as a public, non-virtual property, which is
                // what the library's visibility and override rules check.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct)obj).ProductId,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct)obj).ProductId = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ProductId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct).GetProperty("ProductId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(long), global::System.Type.EmptyTypes, null)
            };
            // CreatePropertyInfo binds these values to the options. No nullability flags follow,
            // because a long can never be null.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            // SpecialInstructions is a string, so it gets the nullability flags set after
            // creation.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct)obj).SpecialInstructions,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct)obj).SpecialInstructions = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "SpecialInstructions",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct).GetProperty("SpecialInstructions", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Type.EmptyTypes, null)
            };
            // With JsonPropertyName null, the JSON name comes from PropertyName, after any naming
            // policy set on the options.
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);
            // When the options enable RespectNullableAnnotations, serializing a null
            // SpecialInstructions through this descriptor throws instead of writing null. When
            // that option is off, the flag has no effect.
            properties[1].IsGetNullable = false;
            // Under the same option, a JSON null read for this property throws instead of being
            // stored.
            properties[1].IsSetNullable = false;

            // Quantity is an int with no per-property number handling, so reading it accepts only
            // JSON numbers unless the options allow numbers as strings.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct)obj).Quantity,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct)obj).Quantity = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Quantity",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct).GetProperty("Quantity", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(int), global::System.Type.EmptyTypes, null)
            };
            // A value type needs no nullability flags, as with ProductId.
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

            // RecipientName follows the same string pattern as SpecialInstructions.
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct)obj).RecipientName,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct)obj).RecipientName = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "RecipientName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct).GetProperty("RecipientName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Type.EmptyTypes, null)
            };
            // IgnoreCondition default leaves the decision to skip this property to the options'
            // DefaultIgnoreCondition.
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);
            // Marks RecipientName as non-nullable for writing, which matters only when nullable
            // annotations are respected.
            properties[3].IsGetNullable = false;
            // Same rule for reading a JSON null into RecipientName.
            properties[3].IsSetNullable = false;

            // CustomValues is a List of custom values. Its elements are read and written through
            // the custom value contract defined further down.
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductCustomValue>>
            {
                // The setter replaces the whole list, so deserialization assigns a newly built
                // list rather than adding to one the constructor may have created.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct)obj).CustomValues,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct)obj).CustomValues = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "CustomValues",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct).GetProperty("CustomValues", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Collections.Generic.List<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductCustomValue>), global::System.Type.EmptyTypes, null)
            };
            // The list descriptor picks up its collection converter from the options, because
            // Converter is null.
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);
            // A null CustomValues list is rejected on write only under respected nullable
            // annotations.
            properties[4].IsGetNullable = false;
            // A JSON null for CustomValues is rejected on read under the same option.
            properties[4].IsSetNullable = false;

            // Description is another string with the same rules as the earlier strings.
            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct)obj).Description,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct)obj).Description = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Description",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct).GetProperty("Description", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Type.EmptyTypes, null)
            };
            // AttributeProviderFactory runs only when something asks for the property's
            // attributes, so reflection on Description is deferred until then.
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);
            // Description is treated as non-nullable for writing when annotations are respected.
            properties[5].IsGetNullable = false;
            // Description is treated as non-nullable for reading when annotations are respected.
            properties[5].IsSetNullable = false;

            // SellingPrice is a decimal, which keeps the full precision of the JSON number instead
            // of rounding through double.
            var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<decimal>
            {
                // The IsProperty, IsPublic and IsVirtual flags match those of the other members,
                // so no special visibility handling applies.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct)obj).SellingPrice,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct)obj).SellingPrice = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "SellingPrice",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct).GetProperty("SellingPrice", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(decimal), global::System.Type.EmptyTypes, null)
            };
            // Like the other value types, SellingPrice gets no nullability flags.
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info6);

            // Modifiers is a List of modifiers. Its elements use the modifier contract exposed by
            // the OloOrderProductModifier property.
            var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductModifier>>
            {
                // The getter is also what the serializer reads when writing the list through this
                // metadata path.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct)obj).Modifiers,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct)obj).Modifiers = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Modifiers",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct).GetProperty("Modifiers", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Collections.Generic.List<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductModifier>), global::System.Type.EmptyTypes, null)
            };
            // The last descriptor fills slot 7, the final index of the eight-element array.
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info7);
            // A null Modifiers list is rejected on write only when nullable annotations are
            // respected.
            properties[7].IsGetNullable = false;
            // A JSON null for Modifiers is rejected on read under the same option.
            properties[7].IsSetNullable = false;

            // Ownership of the array passes to the caller, and nothing in this file keeps a
            // reference to it.
            return properties;
        }

        /// <summary>
        /// Writes an order product directly, without walking the descriptors. Every property is
        /// written unconditionally and in the order shown, and no value is skipped for being null
        /// or default.
        /// </summary>
        private void OloOrderProductSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProduct? value)
        {
            // A null product, such as a null entry in a list of products, becomes a JSON null
            // literal instead of an empty object.
            if (value == null)
            {
                // Nothing else is written for a null product, so the caller's writer state stays
                // balanced.
                writer.WriteNullValue();
                return;
            }

            // For example, a product with Quantity 3 and a null Description produces one object in
            // which Quantity holds 3 and Description holds null.
            writer.WriteStartObject();
            // The PropName_ fields hold the property names in encoded form, so the names are not
            // escaped again on each write.
            writer.WriteNumber(PropName_ProductId, value.ProductId);
            // Utf8JsonWriter.WriteString writes a JSON null when the string is null, so a missing
            // SpecialInstructions still appears under its name.
            writer.WriteString(PropName_SpecialInstructions, value.SpecialInstructions);
            // Quantity is written as a plain JSON number.
            writer.WriteNumber(PropName_Quantity, value.Quantity);
            // RecipientName follows the same null rule as SpecialInstructions.
            writer.WriteString(PropName_RecipientName, value.RecipientName);
            // Only the name is written here. The next call must write the array or null value
            // straight after it, or the writer would be left with a name that has no value.
            writer.WritePropertyName(PropName_CustomValues);
            // The list's handler writes the CustomValues array itself, including the handling of a
            // null list.
            ListOloOrderProductCustomValueSerializeHandler(writer, value.CustomValues);
            // Description follows the same null rule as the other strings.
            writer.WriteString(PropName_Description, value.Description);
            // SellingPrice is written as a JSON number using decimal formatting.
            writer.WriteNumber(PropName_SellingPrice, value.SellingPrice);
            // As with CustomValues, the name is written first, and the value must be written by
            // the very next call.
            writer.WritePropertyName(PropName_Modifiers);
            // The Modifiers list goes through its own list handler.
            ListOloOrderProductModifierSerializeHandler(writer, value.Modifiers);
            // Closes the object opened above. Every path that opens an object here also closes it.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductCustomValue> OloOrderProductCustomValue
        {
            // The first read calls Options.GetTypeInfo and stores the result in the backing field,
            // and later reads return that stored value. The cast holds because GetTypeInfo for
            // typeof(T) yields a JsonTypeInfo of T.
            get => _OloOrderProductCustomValue ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductCustomValue>)Options.GetTypeInfo(typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductCustomValue));
        }

        /// <summary>
        /// Builds the contract for a custom value. If TryGetTypeInfoForRuntimeCustomConverter
        /// returns true, the JsonTypeInfo it provides is used and the object metadata below is
        /// never built.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductCustomValue> Create_OloOrderProductCustomValue(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The out variable is assigned on both branches, so it can be used after the if block.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductCustomValue>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductCustomValue> jsonTypeInfo))
            {
                // Object metadata for a type with a parameterless constructor. Deserialization
                // creates an empty instance first and then fills it through the property setters.
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductCustomValue>
                {
                    // ObjectCreator calls the parameterless constructor, and
                    // ObjectWithParameterizedConstructorCreator stays null, so no constructor
                    // parameters are bound from JSON.
                    ObjectCreator = static () => new Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductCustomValue(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => OloOrderProductCustomValuePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductCustomValue).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Type.EmptyTypes, null),
                    SerializeHandler = OloOrderProductCustomValueSerializeHandler
                };

                // CreateObjectInfo combines the creator, the lazy property initializer and the
                // direct handler into one typed contract.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // Null here means the type sets no number handling of its own, so the options'
                // NumberHandling applies.
                jsonTypeInfo.NumberHandling = null;
            }

            // Runs on both branches, so even a contract from the converter lookup is marked as
            // coming from this context.
            jsonTypeInfo.OriginatingResolver = this;
            // The caller receives the same instance that was stamped on the previous line.
            return jsonTypeInfo;
        }

        /// <summary>
        /// Returns the three property descriptors for a custom value, using the same pattern as the
        /// order product.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] OloOrderProductCustomValuePropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // Three slots, one each for Label, Value and VendorOptionGroupChoiceId, in that order.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[3];

            // Label is a string with no converter or naming override.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductCustomValue),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductCustomValue)obj).Label,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductCustomValue)obj).Label = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Label",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductCustomValue).GetProperty("Label", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Type.EmptyTypes, null)
            };
            // JsonPropertyName is null, so Label's JSON name comes from PropertyName after any
            // naming policy.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);
            // Label is non-nullable for writing when the options respect nullable annotations.
            properties[0].IsGetNullable = false;
            // Label is non-nullable for reading under the same option.
            properties[0].IsSetNullable = false;

            // Value is also a string, described just like Label.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductCustomValue),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductCustomValue)obj).Value,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductCustomValue)obj).Value = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductCustomValue).GetProperty("Value", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Type.EmptyTypes, null)
            };
            // Value's descriptor fills slot 1.
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);
            // A null Value is rejected on write only under respected nullable annotations.
            properties[1].IsGetNullable = false;
            // A JSON null for Value is rejected on read under the same option.
            properties[1].IsSetNullable = false;

            // VendorOptionGroupChoiceId is a long, so it never needs nullability flags.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<long>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductCustomValue),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductCustomValue)obj).VendorOptionGroupChoiceId,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductCustomValue)obj).VendorOptionGroupChoiceId = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "VendorOptionGroupChoiceId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductCustomValue).GetProperty("VendorOptionGroupChoiceId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(long), global::System.Type.EmptyTypes, null)
            };
            // The last slot is filled, so all three entries are non-null when the array is
            // returned.
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

            // The caller owns the returned array.
            return properties;
        }

        /// <summary>
        /// Writes a custom value directly: Label, then Value, then VendorOptionGroupChoiceId,
        /// matching the descriptor order.
        /// </summary>
        private void OloOrderProductCustomValueSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductCustomValue? value)
        {
            // A null entry in a CustomValues list becomes a JSON null in the array.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // Each custom value becomes its own JSON object nested inside the list.
            writer.WriteStartObject();
            // A null Label is written as a JSON null, not left out.
            writer.WriteString(PropName_Label, value.Label);
            // A null Value is also written as a JSON null.
            writer.WriteString(PropName_Value, value.Value);
            // The identifier is written as a JSON number, for example 42 for a value of 42.
            writer.WriteNumber(PropName_VendorOptionGroupChoiceId, value.VendorOptionGroupChoiceId);
            // The object is closed, so the list handler can continue with the next element.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductModifier> OloOrderProductModifier
        {
            // Uses the same fetch-once caching as the custom value property, but with its own
            // backing field.
            get => _OloOrderProductModifier ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductModifier>)Options.GetTypeInfo(typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductModifier));
        }

        /// <summary>
        /// Builds the modifier contract in the same way as Create_OloOrderProductCustomValue.
        /// Property metadata comes from OloOrderProductModifierPropInit, and direct writing comes
        /// from OloOrderProductModifierSerializeHandler.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductModifier> Create_OloOrderProductModifier(global::System.Text.Json.JsonSerializerOptions options)
        {
            // A true result from the converter lookup skips building the object metadata below.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductModifier>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductModifier> jsonTypeInfo))
            {
                // Default-constructed modifiers are filled through their setters during
                // deserialization.
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductModifier>
                {
                    // A new modifier instance is created with the parameterless constructor for
                    // each JSON object read.
                    ObjectCreator = static () => new Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductModifier(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => OloOrderProductModifierPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderProductModifier).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Type.EmptyTypes, null),
                    SerializeHandler = OloOrderProductModifierSerializeHandler
                };

                // The property initializer lambda captures the options, so its descriptors are
                // built lazily for these options.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // No type-level number handling is set, so the options' setting governs modifiers.
                jsonTypeInfo.NumberHandling = null;
            }

            // The converter-supplied contract and the built contract are both stamped with this
            // context as their source.
            jsonTypeInfo.OriginatingResolver = this;
            // The caller gets the stamped contract, which the OloOrderProductModifier property
            // then caches.
            return jsonTypeInfo;
        }
    }
}
#pragma warning restore CS0612, CS0618
#pragma warning restore CS8669
