using System.Text.Json.Serialization;

namespace Dorroza.Webhooks.Inbound.Integrators.Olo;

internal class OloOrder
{
    public Guid Id { get; set; }
    public long OrderId { get; set; }
    public string? OrderIdString { get; set; }
    public string? ExternalReference { get; set; }
    public string? PosRef { get; set; }
    public string BrandName { get; set; } = null!;
    public Guid BrandId { get; set; }
    public string? StoreNumber { get; set; }
    public long VendorId { get; set; }
    public string? VendorIdString { get; set; }
    public string? StoreTimeZone { get; set; }
    public double StoreUtcOffset { get; set; }

    [JsonConverter(typeof(OloDateTimeConverter))]
    public DateTime TimePlaced { get; set; }

    [JsonConverter(typeof(OloDateTimeNullableConverter))]
    public DateTime? TimeWanted { get; set; }

    [JsonConverter(typeof(OloDateTimeNullableConverter))]
    public DateTime? PrepEndTime { get; set; }

    [JsonConverter(typeof(OloDateTimeNullableConverter))]
    public DateTime? TimeReady { get; set; }

    [JsonConverter(typeof(OloDateTimeNullableConverter))]
    public DateTime? HandoffStartTime { get; set; }

    public OloOrderCustomer? Customer { get; set; }
    public OloDeliveryMethod DeliveryMethod { get; set; }
    public OloOrderDeliveryAddress? DeliveryAddress { get; set; }
    public List<OloOrderProduct>? Items { get; set; }
    public List<OloOrderCustomField>? CustomFields { get; set; }
    public List<OloOrderCustomFee>? CustomFees { get; set; }
    public List<OloBasketDonation>? Donations { get; set; }
    public OloOrderTotals? Totals { get; set; }
    public List<OloOrderPayment>? Payments { get; set; }
    public OloClientPlatform? ClientPlatform { get; set; }
    public OloOrderLocation? Location { get; set; }
    public OloOrderingProvider? OrderingProvider { get; set; }
    public OloOrderCoupon? Coupon { get; set; }
    public bool IsReplacement { get; set; }
    public OloOrderReplacementDetails? ReplacementDetails { get; set; }

    [JsonConverter(typeof(OloDateTimeNullableConverter))]
    public DateTime? TimeCancelled { get; set; }

    public string? CancelReason { get; set; }
}

internal class OloOrderCustomer
{
    public long CustomerId { get; set; }
    public string? ExternalReference { get; set; }
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    public string? ContactNumber { get; set; }
    public string? Email { get; set; }
    public string? LoyaltyScheme { get; set; }
    public string? MembershipNumber { get; set; }
    public List<OloOrderLoginProvider>? LoginProviders { get; set; }
}

internal class OloOrderLoginProvider
{
    public string Name { get; set; } = null!;
    public string Slug { get; set; } = null!;
}

internal class OloOrderDeliveryAddress
{
    public string? StreetAddress1 { get; set; }
    public string? StreetAddress2 { get; set; }
    public string? City { get; set; }
    public string? PostalCode { get; set; }
    public string? Comments { get; set; }
    public OloCoordinates? Coordinates { get; set; }
}

internal class OloCoordinates
{
    public double Latitude { get; set; }
    public double Longitude { get; set; }
}

internal class OloOrderProduct
{
    public long ProductId { get; set; }
    public string? SpecialInstructions { get; set; }
    public int Quantity { get; set; }
    public string? RecipientName { get; set; }
    public List<OloOrderProductCustomValue>? CustomValues { get; set; }
    public string? Description { get; set; }
    public decimal SellingPrice { get; set; }
    public List<OloOrderProductModifier>? Modifiers { get; set; }
}

internal class OloOrderProductCustomValue
{
    public string? Label { get; set; }
    public string? Value { get; set; }
    public long VendorOptionGroupChoiceId { get; set; }
}

internal class OloOrderProductModifier
{
    public long ModifierId { get; set; }
    public long VendorSpecificModifierId { get; set; }
    public int ModifierQuantity { get; set; }
    public string? Description { get; set; }
    public decimal SellingPrice { get; set; }
    public List<OloOrderProductModifier>? Modifiers { get; set; }
}

internal class OloOrderCustomField
{
    public string Key { get; set; } = null!;
    public string Value { get; set; } = null!;
}

internal class OloOrderCustomFee
{
    public decimal Amount { get; set; }
    public string? Description { get; set; }
    public string? InternalName { get; set; }
}

internal class OloBasketDonation
{
    public decimal Amount { get; set; }
    public string? Description { get; set; }
    public string? InternalName { get; set; }
}

internal class OloOrderTotals
{
    public decimal SubTotal { get; set; }
    public decimal SalesTax { get; set; }
    public decimal FeesTotal { get; set; }
    public decimal Tip { get; set; }
    public decimal Discount { get; set; }
    public decimal Total { get; set; }
    public decimal CustomerDelivery { get; set; }
}

internal class OloOrderPayment
{
    public OloPaymentType Type { get; set; }
    public string? Description { get; set; }
    public decimal Amount { get; set; }
    public string? PanSuffix { get; set; }
    public string? DpanSuffix { get; set; }
    public OloCardNetwork? CardNetwork { get; set; }
    public OloWalletType? WalletType { get; set; }
}

internal class OloOrderLocation
{
    public string? Name { get; set; }
    public string? Logo { get; set; }
    public double Latitude { get; set; }
    public double Longitude { get; set; }
}

internal class OloOrderingProvider
{
    public string? Name { get; set; }
    public string? Slug { get; set; }
}

internal class OloOrderCoupon
{
    public string CouponCode { get; set; } = null!;
    public string? Description { get; set; }
}

internal class OloOrderReplacementDetails
{
    public Guid OriginalId { get; set; }
}
