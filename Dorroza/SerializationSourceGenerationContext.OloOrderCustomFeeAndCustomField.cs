/*
 * Supplies System.Text.Json metadata for three webhook payload types, a custom fee, a custom field
 * and a delivery address, inside a serializer context that is also its own type info resolver. For
 * each type a Create_ method first lets TryGetTypeInfoForRuntimeCustomConverter supply a type
 * info. Otherwise it builds object metadata from a parameterless constructor, a deferred property
 * initializer and a serialize handler that writes JSON directly. The public accessors shown fetch
 * their type info from Options on first read and keep it in backing fields shared with the rest of
 * the partial class.
 */
namespace Dorroza
{
    using System.Text.Json.Serialization;
    using system = global::System;
    using generic = global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using global::System.Text.Encodings.Web;
    using global::System.Text.Json;
    using global::System.Text.Json.Nodes;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;
    using global::System.Reflection;
    internal partial class SerializationSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the metadata object for OloOrderCustomFee from the given options, or takes one
        /// from the helper, and in both cases tags it with this context before returning it.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomFee> Create_OloOrderCustomFee(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomFee>? jsonTypeInfo;
            // When the helper returns true, its out value is used as it is and the whole block is
            // skipped. The metadata below is built only when it returns false.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomFee>(options, out jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomFee> objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomFee>
                {
                    // Deserialization creates the object with the parameterless constructor and
                    // then fills it through the property setters, so both constructor-parameter
                    // members stay null.
                    ObjectCreator = () => new global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomFee(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => OloOrderCustomFeePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomFee).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = OloOrderCustomFeeSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomFee>(options, objectInfo);
                // Null sets no type-level override, so number handling falls back to whatever the
                // options specify.
                jsonTypeInfo.NumberHandling = null;
            }

            // This is set on both paths, so an info that came from the helper also records this
            // context as the resolver that produced it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Returns one entry per serialized property, and the array index fixes their order: 0 is
        /// Amount, 1 is Description, 2 is InternalName. Adding a property means growing the array
        /// and filling the new slot.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] OloOrderCustomFeePropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[3];

            // Amount is a decimal and gets no nullability flags after creation, because a value
            // type can never hold null.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<decimal>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomFee),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomFee)obj).Amount,
                Setter = static (obj, val) => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomFee)obj).Amount = val,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Amount",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomFee).GetProperty("Amount", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(decimal), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<decimal>(options, info0);

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomFee),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomFee)obj).Description,
                Setter = static (obj, val) => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomFee)obj).Description = val,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Description",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomFee).GetProperty("Description", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
            // Marking Description as non-nullable for both get and set means that, when the
            // options respect nullable annotations, a null getter result or a JSON null read into
            // it is rejected.
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomFee),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomFee)obj).InternalName,
                Setter = static (obj, val) => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomFee)obj).InternalName = val,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "InternalName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomFee).GetProperty("InternalName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // InternalName follows the same pattern as Description, including the non-nullable
            // flags on get and set.
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info2);
            properties[2].IsGetNullable = false;
            properties[2].IsSetNullable = false;

            return properties;
        }

        /// <summary>
        /// Writes an OloOrderCustomFee straight to the writer without going through the
        /// per-property metadata. The fields come out in the same order as the property array.
        /// </summary>
        private void OloOrderCustomFeeSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomFee? value)
        {
            // A null instance becomes a JSON null literal, so no empty object is started.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // Amount is written as a JSON number. For example, 12.50m comes out as 12.50 and not
            // as a quoted string. The names come from PropName_ members shared across this
            // context.
            writer.WriteNumber(PropName_Amount, value.Amount);
            // If Description is null, WriteString emits a JSON null for it and does not skip the
            // property.
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteString(PropName_InternalName, value.InternalName);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Public accessor for the OloOrderCustomField metadata, which the serializer calls take as
        /// their typed argument.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomField> OloOrderCustomField
        {
            // With ??=, the options lookup runs until it first yields a non-null value, and that
            // value is then reused from the backing field. The cast assumes the returned info is
            // typed for exactly OloOrderCustomField.
            get => _OloOrderCustomField ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomField>)Options.GetTypeInfo(typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomField));
        }

        /// <summary>
        /// Same flow as Create_OloOrderCustomFee: helper first, then object metadata built from
        /// OloOrderCustomFieldPropInit and OloOrderCustomFieldSerializeHandler.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomField> Create_OloOrderCustomField(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomField>? jsonTypeInfo;
            // A true result skips building metadata here, and only the resolver tag below is
            // applied.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomField>(options, out jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomField> objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomField>
                {
                    // Deserialization starts from a blank instance whose Key and Value are then
                    // assigned through the setters declared in OloOrderCustomFieldPropInit.
                    ObjectCreator = () => new global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomField(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => OloOrderCustomFieldPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomField).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = OloOrderCustomFieldSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomField>(options, objectInfo);
                // Leaves number handling to the options, although neither Key nor Value is
                // numeric.
                jsonTypeInfo.NumberHandling = null;
            }

            // Tagging happens after the branch so both paths return an info linked to this
            // context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Two slots, Key at 0 and Value at 1. This order matches the order in which the serialize
        /// handler writes them.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] OloOrderCustomFieldPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[2];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomField),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomField)obj).Key,
                Setter = static (obj, val) => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomField)obj).Key = val,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Key",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomField).GetProperty("Key", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            // Key is marked non-nullable for reading and writing, which matters only when the
            // options enforce nullable annotations.
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomField),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomField)obj).Value,
                Setter = static (obj, val) => ((global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomField)obj).Value = val,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomField).GetProperty("Value", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
            // Value gets the same non-nullable flags as Key.
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            return properties;
        }

        /// <summary>
        /// Direct writer for OloOrderCustomField. It produces a two-member object, or null for a
        /// null instance.
        /// </summary>
        private void OloOrderCustomFieldSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderCustomField? value)
        {
            // A null reference is written as JSON null and returns early, so WriteStartObject is
            // never called for it.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // Key is written before Value, matching the property array order. Either one is
            // written as JSON null if its string is null.
            writer.WriteString(PropName_Key, value.Key);
            writer.WriteString(PropName_Value, value.Value);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Typed accessor for the delivery address metadata. It fills its backing field on the
        /// first read that returns a non-null value.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderDeliveryAddress> OloOrderDeliveryAddress
        {
            // Resolves through Options and not by calling Create_OloOrderDeliveryAddress directly,
            // so the info held in the field is the one registered with those options.
            get => _OloOrderDeliveryAddress ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderDeliveryAddress>)Options.GetTypeInfo(typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderDeliveryAddress));
        }

        /// <summary>
        /// Builds the delivery address metadata from its parameterless constructor,
        /// OloOrderDeliveryAddressPropInit and OloOrderDeliveryAddressSerializeHandler, or takes
        /// the helper's info instead.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderDeliveryAddress> Create_OloOrderDeliveryAddress(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderDeliveryAddress>? jsonTypeInfo;
            // The helper gets the first chance to supply the info. When it returns false, the
            // object metadata is assembled below.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderDeliveryAddress>(options, out jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderDeliveryAddress> objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderDeliveryAddress>
                {
                    // Deserialization builds an empty address and then sets its properties one by
                    // one, because no parameterized constructor is registered.
                    ObjectCreator = () => new global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderDeliveryAddress(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => OloOrderDeliveryAddressPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderDeliveryAddress).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = OloOrderDeliveryAddressSerializeHandler
                };

                // CreateObjectInfo combines the options with the creator, the deferred property
                // initializer and the direct-write handler into one typed info.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::Dorroza.Webhooks.Inbound.Integrators.Olo.OloOrderDeliveryAddress>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            // Each Create_ method ends the same way, so every info returned here names this
            // context as its originating resolver.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
