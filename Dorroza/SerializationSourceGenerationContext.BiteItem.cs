/*
 * Supplies System.Text.Json metadata and a direct writer for the BiteItem webhook type, along with
 * a cached type info and a factory for BiteLoyaltyId, inside a serializer context that is also a
 * type info resolver. BiteItemPropInit describes the thirteen BiteItem properties with getters,
 * setters and nullability flags, so the serializer can read and write the type through metadata.
 * BiteItemSerializeHandler writes those same properties, in the same order, straight to a
 * Utf8JsonWriter. The BiteLoyaltyId accessor asks Options for its type info once and keeps it in a
 * field. Create_BiteLoyaltyId builds that info when no runtime converter supplies it, and marks
 * this context as its origin.
 */
#nullable restore
#pragma warning disable CS0618 // Type or member is obsolete. This warning is disabled because it is not actionable by the user.
#pragma warning disable IDE0130 // Namespace does not match folder structure
#pragma warning disable IDE0060 // Unused parameter

namespace Dorroza
{
    using completion = global::System.Text.Json.Serialization.Metadata;

    internal partial class SerializationSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Typed entry point for BiteLoyaltyId metadata; callers pass it to JsonSerializer so no
        /// reflection lookup is needed at call time.
        /// </summary>
        public completion::JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteLoyaltyId> BiteLoyaltyId
        {
            // The first read resolves through Options.GetTypeInfo and stores the result in
            // _BiteLoyaltyId, so later reads return the stored instance. The cast is needed
            // because GetTypeInfo returns the non-generic JsonTypeInfo. Nothing here locks, so two
            // threads reading at the same time can each resolve, and the field keeps the last
            // assignment.
            get => _BiteLoyaltyId ?? (_BiteLoyaltyId = (completion::JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteLoyaltyId>)Options.GetTypeInfo(typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteLoyaltyId)));
        }

        /// <summary>
        /// Builds one JsonPropertyInfo per BiteItem property, in a fixed order that matches the
        /// writes in BiteItemSerializeHandler. The serializer calls it lazily through the
        /// PropertyMetadataInitializer of the object info. The options passed in are the ones each
        /// property info binds to.
        /// </summary>
        private static completion::JsonPropertyInfo[] BiteItemPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The length must equal the number of entries filled below (indices 0 to 12). Adding a
            // property without growing the array throws IndexOutOfRangeException, and growing it
            // without filling the new slot leaves a null entry.
            var properties = new completion::JsonPropertyInfo[13];

            // Each JsonPropertyInfoValues is typed by the property's CLR type, and that type
            // selects the converter, because Converter is null. Null IgnoreCondition and
            // NumberHandling fall back to the values set on the options.
            var info0 = new completion::JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).SpecialRequest,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).SpecialRequest = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SpecialRequest",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem).GetProperty("SpecialRequest", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            // SpecialRequest keeps the default nullability flags, unlike VendorName below, so null
            // is accepted for it in both directions.
            properties[0] = completion::JsonMetadataServices.CreatePropertyInfo(options, info0);

            var info1 = new completion::JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).VendorName,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).VendorName = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "VendorName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem).GetProperty("VendorName", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[1] = completion::JsonMetadataServices.CreatePropertyInfo(options, info1);
            // Marking get and set as non-nullable matters only when the options have
            // RespectNullableAnnotations enabled. In that case a null VendorName on write, or a
            // JSON null on read, throws a JsonException instead of passing through.
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            var info2 = new completion::JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).ScannedBarcode,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).ScannedBarcode = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ScannedBarcode",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem).GetProperty("ScannedBarcode", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            // ScannedBarcode and PosId, like SpecialRequest, get no nullability flags, so null
            // values pass through for them.
            properties[2] = completion::JsonMetadataServices.CreatePropertyInfo(options, info2);

            var info3 = new completion::JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).PosId,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).PosId = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "PosId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem).GetProperty("PosId", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[3] = completion::JsonMetadataServices.CreatePropertyInfo(options, info3);

            var info4 = new completion::JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).Name,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).Name = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Name",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem).GetProperty("Name", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[4] = completion::JsonMetadataServices.CreatePropertyInfo(options, info4);
            // Name is flagged non-nullable for both directions, the same way as VendorName.
            properties[4].IsGetNullable = false;
            properties[4].IsSetNullable = false;

            // Price, Quantity and UnitPrice are plain int. A JSON null for them fails to convert,
            // and a missing property leaves whatever value the BiteItem constructor produced.
            var info5 = new completion::JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).Price,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).Price = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Price",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem).GetProperty("Price", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[5] = completion::JsonMetadataServices.CreatePropertyInfo(options, info5);

            var info6 = new completion::JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).Quantity,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).Quantity = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Quantity",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem).GetProperty("Quantity", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[6] = completion::JsonMetadataServices.CreatePropertyInfo(options, info6);

            var info7 = new completion::JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).UnitPrice,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).UnitPrice = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "UnitPrice",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem).GetProperty("UnitPrice", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[7] = completion::JsonMetadataServices.CreatePropertyInfo(options, info7);

            // SaleUnit is int?, so JSON null maps to a null value rather than an error. The
            // serialize handler writes it through the NullableInt32 type info rather than
            // WriteNumber.
            var info8 = new completion::JsonPropertyInfoValues<int?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).SaleUnit,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).SaleUnit = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SaleUnit",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem).GetProperty("SaleUnit", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(int?), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[8] = completion::JsonMetadataServices.CreatePropertyInfo(options, info8);

            var info9 = new completion::JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).AddToCartSource,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).AddToCartSource = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AddToCartSource",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem).GetProperty("AddToCartSource", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[9] = completion::JsonMetadataServices.CreatePropertyInfo(options, info9);
            // AddToCartSource is the third string flagged non-nullable.
            properties[9].IsGetNullable = false;
            properties[9].IsSetNullable = false;

            // Weight is float?, which is read and written through the nullable single converter.
            // For example, JSON 1.5 sets Weight to 1.5f, and null sets it to null.
            var info10 = new completion::JsonPropertyInfoValues<float?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).Weight,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).Weight = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Weight",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem).GetProperty("Weight", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(float?), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[10] = completion::JsonMetadataServices.CreatePropertyInfo(options, info10);

            // Section is a nested BiteSection object whose converter comes from its own metadata.
            // The flags below treat a null section as a violation when nullable annotations are
            // enforced.
            var info11 = new completion::JsonPropertyInfoValues<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteSection>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).Section,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).Section = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Section",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem).GetProperty("Section", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteSection), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[11] = completion::JsonMetadataServices.CreatePropertyInfo(options, info11);
            properties[11].IsGetNullable = false;
            properties[11].IsSetNullable = false;

            // ModGroups is a List of BiteModGroup, handled through the list's own type info. Its
            // non-nullable flags mean a JSON null list is rejected only under
            // RespectNullableAnnotations.
            var info12 = new completion::JsonPropertyInfoValues<global::System.Collections.Generic.List<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteModGroup>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).ModGroups,
                Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem)obj).ModGroups = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ModGroups",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem).GetProperty("ModGroups", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.Collections.Generic.List<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteModGroup>), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[12] = completion::JsonMetadataServices.CreatePropertyInfo(options, info12);
            properties[12].IsGetNullable = false;
            properties[12].IsSetNullable = false;

            // The array order becomes the order the serializer uses for metadata-driven writes,
            // which matches the order of the fast-path handler below.
            return properties;
        }

        /// <summary>
        /// Writes a BiteItem directly, without going through property metadata. A null item becomes
        /// a JSON null literal. Otherwise every property is written, including null and default
        /// ones, because nothing here checks an ignore condition.
        /// </summary>
        private void BiteItemSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteItem? value)
        {
            // This check has to come before any property access, because value.SpecialRequest
            // would throw on a null item.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // The PropName_ fields supply the property names. WriteString with a null string emits
            // a JSON null, so SpecialRequest = null produces a null value rather than an empty
            // string.
            writer.WriteString(PropName_SpecialRequest, value.SpecialRequest);
            writer.WriteString(PropName_VendorName, value.VendorName);
            writer.WriteString(PropName_ScannedBarcode, value.ScannedBarcode);
            writer.WriteString(PropName_PosId, value.PosId);
            writer.WriteString(PropName_Name, value.Name);
            // Integers go out as JSON numbers with no quoting, so Price = 500 is written as 500
            // even if the options allow numbers as strings.
            writer.WriteNumber(PropName_Price, value.Price);
            writer.WriteNumber(PropName_Quantity, value.Quantity);
            writer.WriteNumber(PropName_UnitPrice, value.UnitPrice);
            // Nullable values cannot use WriteNumber, so the name is written first and the value
            // is then serialized under it. The name must be written first, or the value would have
            // no property in the open object.
            writer.WritePropertyName(PropName_SaleUnit);
            // The NullableInt32 type info writes a JSON null when SaleUnit has no value, and the
            // number otherwise. For example, SaleUnit = 3 yields 3.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.SaleUnit, NullableInt32);
            writer.WriteString(PropName_AddToCartSource, value.AddToCartSource);
            writer.WritePropertyName(PropName_Weight);
            // Weight follows the same name-then-value pattern through the NullableSingle type
            // info, so Weight = 2.25f yields 2.25 and null yields null.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Weight, NullableSingle);
            writer.WritePropertyName(PropName_Section);
            // The nested section is written by BiteSectionSerializeHandler under the name just
            // written. The name has to come first because that handler writes only a value.
            BiteSectionSerializeHandler(writer, value.Section);
            writer.WritePropertyName(PropName_ModGroups);
            // The modifier group list is handed to ListBiteModGroupSerializeHandler, which writes
            // the array value for the open property.
            ListBiteModGroupSerializeHandler(writer, value.ModGroups);

            // Closes the object opened above. Any early return between the two would leave the
            // writer inside an unfinished object.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Builds BiteLoyaltyId metadata for the given options. Every result, whether custom or
        /// built here, is stamped with this context as the resolver it came from.
        /// </summary>
        private completion::JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteLoyaltyId> Create_BiteLoyaltyId(global::System.Text.Json.JsonSerializerOptions options)
        {
            // When TryGetTypeInfoForRuntimeCustomConverter returns true, jsonTypeInfo is already
            // set, and the object metadata below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteLoyaltyId>(options, out completion::JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteLoyaltyId> jsonTypeInfo))
            {
                var objectInfo = new completion::JsonObjectInfoValues<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteLoyaltyId>
                {
                    // Deserialization creates the object through the parameterless constructor and
                    // then assigns properties one by one. That is why no parameterized creator or
                    // constructor parameter initializer is given.
                    ObjectCreator = static () => new global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteLoyaltyId(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => BiteLoyaltyIdPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteLoyaltyId).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = BiteLoyaltyIdSerializeHandler
                };

                // CreateObjectInfo combines the creator, the deferred property initializer and the
                // handler into one type info tied to these options.
                jsonTypeInfo = completion::JsonMetadataServices.CreateObjectInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteLoyaltyId>(options, objectInfo);
                // A null NumberHandling means the options' number handling applies to this type,
                // instead of an override for the type.
                jsonTypeInfo.NumberHandling = null;
            }

            // This is set on both paths, so a custom-converter result is also reported as coming
            // from this context, not from another resolver in the chain.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
#pragma warning restore CS0618 // Type or member is obsolete
#pragma warning restore IDE0130 // Namespace does not match folder structure
#pragma warning restore IDE0060 // Unused parameter
