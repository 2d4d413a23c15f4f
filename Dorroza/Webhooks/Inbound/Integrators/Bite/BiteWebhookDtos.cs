/*
 * Models the JSON body of an inbound Bite order webhook for System.Text.Json, along with a
 * parallel set of positional input records and two small helpers. BiteWebhook is the envelope; its
 * BiteData holds the order, which nests items, sub-items, discounts, transactions, service
 * charges, guest and loyalty details. Because the order classes use `required` members,
 * deserialization fails when any required JSON property is missing. The input records repeat the
 * same shape as immutable records, but no mapping between the two sets appears here, and they
 * differ in a few nullabilities. BiteDirectionHelper turns lower-camel strings into enum values,
 * and BiteFileDateRange derives an archive file name from two dates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorroza.Webhooks.Inbound.Integrators.Bite;

public static class BiteDirectionHelper
{
    /// <summary>
    /// Upper-cases only the first character and appends the rest unchanged before a case-sensitive
    /// Enum.Parse, so "inbound" becomes "Inbound" and must match a member exactly. A numeric string
    /// such as "1" passes through unchanged and parses as the underlying value. An unknown name or
    /// a non-enum TEnumType throws ArgumentException. An empty string throws at input[0] and a null
    /// string throws NullReferenceException. ToUpper uses the current culture, so the result can
    /// vary by culture for some letters.
    /// </summary>
    public static TEnumType GetEnum<TEnumType>(string input)
        where TEnumType : struct
    {
        return Enum.Parse<TEnumType>(
            string.Concat(input[0].ToString().ToUpper(), input.AsSpan(1))
        );
    }
}

public record BiteFileDateRange(
    DateTimeOffset StartDate, DateTimeOffset EndDate
)
{
    /// <summary>
    /// The field initializer runs once at construction, formatting each date as eight digits
    /// (yyyyMMdd) in its own offset, not in UTC. A `with` expression copies this field instead of
    /// recomputing it, so changing StartDate or EndDate that way leaves the old name in place. The
    /// field also takes part in record equality.
    /// </summary>
    public readonly string CreatedFileName =
        $"Orders_{StartDate:yyyyMMdd}_{EndDate:yyyyMMdd}.gz";
}

/// <summary>
/// The top-level envelope. Each of its properties is required, so a payload missing any of data,
/// contentType, eventName, id or occurredAt fails to deserialize.
/// </summary>
public class BiteWebhook
{
    [JsonPropertyName("data")]
    public required BiteData BiteData { get; set; }

    [JsonPropertyName("contentType")]
    public required string ContentType { get; set; }

    [JsonPropertyName("eventName")]
    public required string EventName { get; set; }

    [JsonPropertyName("id")]
    public required string Id { get; set; }

    [JsonPropertyName("occurredAt")]
    public required DateTimeOffset OccurredAt { get; set; }

    /// <summary>
    /// Only EventName, OccurredAt and the order appear; Id and ContentType are omitted. The "O"
    /// round-trip format keeps the offset and fractional seconds.
    /// </summary>
    public override string ToString()
    {
        return $"EventName: {EventName}, "
            + $"OccurredAt: {OccurredAt:O}, "
            + $"Data: ({BiteData})";
    }
}

/// <summary>
/// None of these properties has a JsonPropertyName, so their JSON names follow the C# names under
/// whatever naming options the serializer is given. Required members must be present. Missing
/// optional ones default to null, except IsTaxExempt, which defaults to false.
/// </summary>
public class BiteData
{
    public required DateTimeOffset CreateTime { get; set; }

    public required string OrgName { get; set; }

    public required string OrgId { get; set; }

    public required string SiteName { get; set; }

    public required string SiteId { get; set; }

    public required string LocationId { get; set; }

    public required string OrderChannel { get; set; }

    public required string DiningOption { get; set; }

    public required string Source { get; set; }

    public required string OrderId { get; set; }

    /// <summary>
    /// Required only means the property must appear in the payload. An empty array satisfies it, so
    /// callers iterating CheckIds, Items or Transactions may still see zero entries.
    /// </summary>
    public required List<BiteCheckId> CheckIds { get; set; }

    public required bool IsCancelled { get; set; }

    public required string OrderNumber { get; set; }

    public required List<BiteItem> Items { get; set; }

    public required int SubTotal { get; set; }

    public required int TaxTotal { get; set; }

    public required int TipTotal { get; set; }

    public required List<string> DiscountNames { get; set; }

    public required int DiscountTotal { get; set; }

    public required int Total { get; set; }

    public required int RefundedAmount { get; set; }

    public required List<BiteTransaction> Transactions { get; set; }

    public required string OrderUrl { get; set; }

    /// <summary>
    /// The order data has no nullable DateTimeOffset elsewhere, so a null here is the only signal
    /// that no future time was sent.
    /// </summary>
    public DateTimeOffset? FutureOrderTime { get; set; }

    public string? OutpostDeliveryLocation { get; set; }

    public BiteDeliveryAddress? DeliveryAddress { get; set; }

    public string? TableNumber { get; set; }

    public bool IsTaxExempt { get; set; }

    public required int ServiceChargeTotal { get; set; }

    public required List<BiteServiceCharge> ServiceCharges { get; set; }

    public bool? RedeemedLoyaltyReward { get; set; }

    public required BiteGuest Guest { get; set; }

    /// <summary>
    /// Being both required and nullable, the property must be present in the JSON but may hold
    /// null.
    /// </summary>
    public required string? SelectedLanguage { get; set; }

    public required List<BiteLoyaltyId> LoyaltyIds { get; set; }
}

public class BiteCheckId
{
    [JsonPropertyName("checkNumber")]
    public required string CheckNumber { get; set; }

    [JsonPropertyName("docno")]
    public required string Docno { get; set; }
}

/// <summary>
/// Sub-items are kept as a flat list per item. Each BiteSubItem carries its own Level and ParentId
/// values rather than nested sub-item lists.
/// </summary>
public class BiteItem
{
    [JsonPropertyName("itemId")]
    public required string ItemId { get; set; }

    [JsonPropertyName("name")]
    public required string Name { get; set; }

    [JsonPropertyName("plu")]
    public required string Plu { get; set; }

    [JsonPropertyName("qty")]
    public required int Qty { get; set; }

    [JsonPropertyName("price")]
    public required int Price { get; set; }

    [JsonPropertyName("subTotal")]
    public required int SubTotal { get; set; }

    [JsonPropertyName("taxTotal")]
    public required int TaxTotal { get; set; }

    [JsonPropertyName("tipTotal")]
    public required int TipTotal { get; set; }

    /// <summary>
    /// BiteDiscount is shared by items and sub-items. Each discount carries its own DiscountTotal
    /// and TaxTotal beside the line-level DiscountTotal.
    /// </summary>
    [JsonPropertyName("discounts")]
    public required List<BiteDiscount> Discounts { get; set; }

    [JsonPropertyName("discountTotal")]
    public required int DiscountTotal { get; set; }

    [JsonPropertyName("total")]
    public required int Total { get; set; }

    [JsonPropertyName("subItems")]
    public required List<BiteSubItem> SubItems { get; set; }

    [JsonPropertyName("guestSeatNumber")]
    public int? GuestSeatNumber { get; set; }
}

public class BiteDiscount
{
    [JsonPropertyName("name")]
    public required string Name { get; set; }

    [JsonPropertyName("description")]
    public required string Description { get; set; }

    [JsonPropertyName("code")]
    public required string Code { get; set; }

    [JsonPropertyName("guestName")]
    public required string GuestName { get; set; }

    [JsonPropertyName("discountTotal")]
    public required int DiscountTotal { get; set; }

    [JsonPropertyName("taxTotal")]
    public required int TaxTotal { get; set; }
}

public class BiteSubItem
{
    [JsonPropertyName("itemId")]
    public required string ItemId { get; set; }

    [JsonPropertyName("name")]
    public required string Name { get; set; }

    [JsonPropertyName("plu")]
    public required string Plu { get; set; }

    [JsonPropertyName("qty")]
    public required int Qty { get; set; }

    [JsonPropertyName("price")]
    public required int Price { get; set; }

    [JsonPropertyName("subTotal")]
    public required int SubTotal { get; set; }

    [JsonPropertyName("taxTotal")]
    public required int TaxTotal { get; set; }

    [JsonPropertyName("tipTotal")]
    public required int TipTotal { get; set; }

    [JsonPropertyName("discounts")]
    public required List<BiteDiscount> Discounts { get; set; }

    [JsonPropertyName("discountTotal")]
    public required int DiscountTotal { get; set; }

    [JsonPropertyName("total")]
    public required int Total { get; set; }

    /// <summary>
    /// Level and ParentId are the only fields that place a sub-item within the item's flat SubItems
    /// list, and both are required.
    /// </summary>
    [JsonPropertyName("level")]
    public required int Level { get; set; }

    [JsonPropertyName("parentId")]
    public required string ParentId { get; set; }

    [JsonPropertyName("assemblyTaxes")]
    public int? AssemblyTaxes { get; set; }

    [JsonPropertyName("guestSeatNumber")]
    public int? GuestSeatNumber { get; set; }
}

/// <summary>
/// Only TenderName, Type and Amount are required. Processor, card and purchaser details may be
/// absent and then stay null.
/// </summary>
public class BiteTransaction
{
    [JsonPropertyName("tenderName")]
    public required string TenderName { get; set; }

    [JsonPropertyName("type")]
    public required string Type { get; set; }

    [JsonPropertyName("amount")]
    public required int Amount { get; set; }

    [JsonPropertyName("paymentProcessor")]
    public string? PaymentProcessor { get; set; }

    [JsonPropertyName("cardType")]
    public string? CardType { get; set; }

    [JsonPropertyName("maskedPan")]
    public string? MaskedPan { get; set; }

    /// <summary>
    /// Kept as the raw string from the payload; no date parsing is applied, so its format is
    /// whatever the sender provides.
    /// </summary>
    [JsonPropertyName("respDatetime")]
    public string? RespDatetime { get; set; }

    [JsonPropertyName("paymentProcessorTransactionId")]
    public string? PaymentProcessorTransactionId { get; set; }

    [JsonPropertyName("paymentProcessorAuthorizationCode")]
    public string? PaymentProcessorAuthorizationCode { get; set; }

    [JsonPropertyName("purchaserAddress1")]
    public string? PurchaserAddress1 { get; set; }

    [JsonPropertyName("purchaserCity")]
    public string? PurchaserCity { get; set; }

    [JsonPropertyName("purchaserCountry")]
    public string? PurchaserCountry { get; set; }

    [JsonPropertyName("purchaserFirstname")]
    public string? PurchaserFirstname { get; set; }

    [JsonPropertyName("purchaserLastname")]
    public string? PurchaserLastname { get; set; }

    [JsonPropertyName("purchaserPhone")]
    public string? PurchaserPhone { get; set; }

    [JsonPropertyName("purchaserPostalCode")]
    public string? PurchaserPostalCode { get; set; }

    [JsonPropertyName("purchaserState")]
    public string? PurchaserState { get; set; }
}

public class BiteDeliveryAddress
{
    [JsonPropertyName("deliveryServiceName")]
    public required string DeliveryServiceName { get; set; }

    [JsonPropertyName("houseNumber")]
    public string? HouseNumber { get; set; }

    [JsonPropertyName("street")]
    public string? Street { get; set; }

    [JsonPropertyName("city")]
    public string? City { get; set; }

    [JsonPropertyName("subpremise")]
    public string? Subpremise { get; set; }

    [JsonPropertyName("state")]
    public string? State { get; set; }

    [JsonPropertyName("deliveryNote")]
    public string? DeliveryNote { get; set; }

    [JsonPropertyName("country")]
    public string? Country { get; set; }

    [JsonPropertyName("postalCode")]
    public string? PostalCode { get; set; }
}

/// <summary>
/// Amount and Percent are both optional, and nothing here requires exactly one of them, so a charge
/// may carry either, both or neither.
/// </summary>
public class BiteServiceCharge
{
    [JsonPropertyName("guid")]
    public required string Guid { get; set; }

    [JsonPropertyName("description")]
    public required string Description { get; set; }

    [JsonPropertyName("amount")]
    public int? Amount { get; set; }

    [JsonPropertyName("percent")]
    public double? Percent { get; set; }
}

/// <summary>
/// Every field is optional, but BiteData.Guest itself is required, so the guest object must appear
/// even if it is empty.
/// </summary>
public class BiteGuest
{
    [JsonPropertyName("id")]
    public string? Id { get; set; }

    [JsonPropertyName("firstName")]
    public string? FirstName { get; set; }

    [JsonPropertyName("lastName")]
    public string? LastName { get; set; }

    [JsonPropertyName("email")]
    public string? Email { get; set; }

    [JsonPropertyName("phoneNumber")]
    public string? PhoneNumber { get; set; }
}

public class BiteLoyaltyId
{
    [JsonPropertyName("id")]
    public string? Id { get; set; }

    [JsonPropertyName("email")]
    public string? Email { get; set; }

    [JsonPropertyName("phoneNumber")]
    public string? PhoneNumber { get; set; }
}

/// <summary>
/// The input records mirror the DTO classes field for field, as immutable positional records.
/// Record equality compares their List members by reference, so two records with equal list
/// contents in different list instances are not equal.
/// </summary>
public record BiteCheckIdInputRecord(
    string CheckNumber,
    string Docno
);

public record BiteDiscountInputRecord(
    string Name,
    string Description,
    string Code,
    string GuestName,
    int DiscountTotal,
    int TaxTotal
);

/// <summary>
/// Same fields as BiteSubItem, in the same order, with Discounts typed as the input discount
/// record.
/// </summary>
public record BiteSubItemInputRecord(
    string ItemId,
    string Name,
    string Plu,
    int Qty,
    int Price,
    int SubTotal,
    int TaxTotal,
    int TipTotal,
    List<BiteDiscountInputRecord> Discounts,
    int DiscountTotal,
    int Total,
    int Level,
    string ParentId,
    int? AssemblyTaxes,
    int? GuestSeatNumber
);

/// <summary>
/// Holds its sub-items as a flat list of BiteSubItemInputRecord. The hierarchy within an item is
/// carried by each sub-item's Level and ParentId.
/// </summary>
public record BiteItemInputRecord(
    string ItemId,
    string Name,
    string Plu,
    int Qty,
    int Price,
    int SubTotal,
    int TaxTotal,
    int TipTotal,
    List<BiteDiscountInputRecord> Discounts,
    int DiscountTotal,
    int Total,
    List<BiteSubItemInputRecord> SubItems,
    int? GuestSeatNumber
);

public record BiteTransactionInputRecord(
    string TenderName,
    string Type,
    int Amount,
    string? PaymentProcessor,
    string? CardType,
    string? MaskedPan,
    string? RespDatetime,
    string? PaymentProcessorTransactionId,
    string? PaymentProcessorAuthorizationCode,
    string? PurchaserAddress1,
    string? PurchaserCity,
    string? PurchaserCountry,
    string? PurchaserFirstname,
    string? PurchaserLastname,
    string? PurchaserPhone,
    string? PurchaserPostalCode,
    string? PurchaserState
);

public record BiteDeliveryAddressInputRecord(
    string DeliveryServiceName,
    string? HouseNumber,
    string? Street,
    string? City,
    string? Subpremise,
    string? State,
    string? DeliveryNote,
    string? Country,
    string? PostalCode
);

public record BiteServiceChargeInputRecord(
    string Guid,
    string Description,
    int? Amount,
    double? Percent
);

public record BiteGuestInputRecord(
    string? Id,
    string? FirstName,
    string? LastName,
    string? Email,
    string? PhoneNumber
);

public record BiteLoyaltyIdInputRecord(
    string? Id,
    string? Email,
    string? PhoneNumber
);

/// <summary>
/// Differs from BiteData in two places: IsTaxExempt is bool? here but bool on the DTO, and
/// SelectedLanguage is a non-nullable string here while the DTO allows null. Any code converting
/// between them has to choose a value for a missing IsTaxExempt and for a null SelectedLanguage.
/// </summary>
public record BiteDataInputRecord(
    DateTimeOffset CreateTime,
    string OrgName,
    string OrgId,
    string SiteName,
    string SiteId,
    string LocationId,
    string OrderChannel,
    string DiningOption,
    string Source,
    string OrderId,
    List<BiteCheckIdInputRecord> CheckIds,
    bool IsCancelled,
    string OrderNumber,
    List<BiteItemInputRecord> Items,
    int SubTotal,
    int TaxTotal,
    int TipTotal,
    List<string> DiscountNames,
    int DiscountTotal,
    int Total,
    int RefundedAmount,
    List<BiteTransactionInputRecord> Transactions,
    string OrderUrl,
    DateTimeOffset? FutureOrderTime,
    string? OutpostDeliveryLocation,
    BiteDeliveryAddressInputRecord? DeliveryAddress,
    string? TableNumber,
    bool? IsTaxExempt,
    int ServiceChargeTotal,
    List<BiteServiceChargeInputRecord> ServiceCharges,
    bool? RedeemedLoyaltyReward,
    BiteGuestInputRecord Guest,
    string SelectedLanguage,
    List<BiteLoyaltyIdInputRecord> LoyaltyIds
);
