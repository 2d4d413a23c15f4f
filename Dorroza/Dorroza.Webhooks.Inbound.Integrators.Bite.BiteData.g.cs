namespace Dorroza;

internal partial class SerializationSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
{

    private void BiteDataSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteData? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        writer.WriteString(PropName_CreateTime, value.CreateTime);
        writer.WriteString(PropName_OrgName, value.OrgName);
        writer.WriteString(PropName_OrgId, value.OrgId);
        writer.WriteString(PropName_SiteName, value.SiteName);
        writer.WriteString(PropName_SiteId, value.SiteId);
        writer.WriteString(PropName_LocationId, value.LocationId);
        writer.WriteString(PropName_OrderChannel, value.OrderChannel);
        writer.WriteString(PropName_DiningOption, value.DiningOption);
        writer.WriteString(PropName_Source, value.Source);
        writer.WriteString(PropName_OrderId, value.OrderId);
        writer.WritePropertyName(PropName_CheckIds);
        ListBiteCheckIdSerializeHandler(writer, value.CheckIds);
        writer.WriteBoolean(PropName_IsCancelled, value.IsCancelled);
        writer.WriteString(PropName_OrderNumber, value.OrderNumber);
        writer.WritePropertyName(PropName_Items);
        ListBiteItemSerializeHandler(writer, value.Items);
        writer.WriteNumber(PropName_SubTotal, value.SubTotal);
        writer.WriteNumber(PropName_TaxTotal, value.TaxTotal);
        writer.WriteNumber(PropName_TipTotal, value.TipTotal);
        writer.WritePropertyName(PropName_DiscountNames);
        ListStringSerializeHandler(writer, value.DiscountNames);
        writer.WriteNumber(PropName_DiscountTotal, value.DiscountTotal);
        writer.WriteNumber(PropName_Total, value.Total);
        writer.WriteNumber(PropName_RefundedAmount, value.RefundedAmount);
        writer.WritePropertyName(PropName_Transactions);
        ListBiteTransactionSerializeHandler(writer, value.Transactions);
        writer.WriteString(PropName_OrderUrl, value.OrderUrl);
        writer.WritePropertyName(PropName_FutureOrderTime);
        global::System.Text.Json.JsonSerializer.Serialize(writer, value.FutureOrderTime, NullableDateTimeOffset);
        writer.WriteString(PropName_OutpostDeliveryLocation, value.OutpostDeliveryLocation);
        writer.WritePropertyName(PropName_DeliveryAddress);
        BiteDeliveryAddressSerializeHandler(writer, value.DeliveryAddress);
        writer.WriteString(PropName_TableNumber, value.TableNumber);
        writer.WriteBoolean(PropName_IsTaxExempt, value.IsTaxExempt);
        writer.WriteNumber(PropName_ServiceChargeTotal, value.ServiceChargeTotal);
        writer.WritePropertyName(PropName_ServiceCharges);
        ListBiteServiceChargeSerializeHandler(writer, value.ServiceCharges);
        writer.WritePropertyName(PropName_RedeemedLoyaltyReward);
        global::System.Text.Json.JsonSerializer.Serialize(writer, value.RedeemedLoyaltyReward, NullableBoolean);
        writer.WritePropertyName(PropName_Guest);
        BiteGuestSerializeHandler(writer, value.Guest);
        writer.WriteString(PropName_SelectedLanguage, value.SelectedLanguage);
        writer.WritePropertyName(PropName_LoyaltyIds);
        ListBiteLoyaltyIdSerializeHandler(writer, value.LoyaltyIds);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Defines the source generated JSON serialization contract metadata for a given type.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress> BiteDeliveryAddress => _BiteDeliveryAddress ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress>)Options.GetTypeInfo(typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress));

    private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress> Create_BiteDeliveryAddress(global::System.Text.Json.JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress> jsonTypeInfo))
        {
            global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress> objectInfo = new()
            {
                ObjectCreator = static () => new global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => BiteDeliveryAddressPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                SerializeHandler = BiteDeliveryAddressSerializeHandler
            };

            jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] BiteDeliveryAddressPropInit(global::System.Text.Json.JsonSerializerOptions options)
    {
        var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[5];

        var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress),
            Converter = null,
            Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress)obj).Line1,
            Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress)obj).Line1 = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Line1",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress).GetProperty("Line1", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
        properties[0].IsGetNullable = false;
        properties[0].IsSetNullable = false;

        var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress),
            Converter = null,
            Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress)obj).Line2,
            Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress)obj).Line2 = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Line2",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress).GetProperty("Line2", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info1);

        var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress),
            Converter = null,
            Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress)obj).City,
            Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress)obj).City = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "City",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress).GetProperty("City", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info2);
        properties[2].IsGetNullable = false;
        properties[2].IsSetNullable = false;

        var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress),
            Converter = null,
            Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress)obj).State,
            Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress)obj).State = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "State",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress).GetProperty("State", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info3);

        var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress),
            Converter = null,
            Getter = static obj => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress)obj).PostalCode,
            Setter = static (obj, value) => ((global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress)obj).PostalCode = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "PostalCode",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress).GetProperty("PostalCode", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
        properties[4].IsGetNullable = false;
        properties[4].IsSetNullable = false;

        return properties;
    }

    private void BiteDeliveryAddressSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteDeliveryAddress? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        writer.WriteString(PropName_Line1, value.Line1);
        writer.WriteString(PropName_Line2, value.Line2);
        writer.WriteString(PropName_City, value.City);
        writer.WriteString(PropName_State, value.State);
        writer.WriteString(PropName_PostalCode, value.PostalCode);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Defines the source generated JSON serialization contract metadata for a given type.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteGuest> BiteGuest => _BiteGuest ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteGuest>)Options.GetTypeInfo(typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteGuest));

    private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteGuest> Create_BiteGuest(global::System.Text.Json.JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteGuest>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteGuest> jsonTypeInfo))
        {
            global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteGuest> objectInfo = new()
            {
                ObjectCreator = static () => new global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteGuest(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => BiteGuestPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteGuest).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                SerializeHandler = BiteGuestSerializeHandler
            };

            jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::Dorroza.Webhooks.Inbound.Integrators.Bite.BiteGuest>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
