/*
 * Olo order payloads map JSON field names onto clearer properties, such as ClientOrderNumber to
 * WalkinOrderId and Extra1 to Label; a webhook record wraps an outbound order type and exposes its
 * external order number as a walk-in id.
 */
using Dorroza.Logging;

using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorroza.Webhooks.Inbound.Integrators.Olo;

public class OloOrderProduct
{
  [JsonPropertyName("Extra1")]
  public string? Label { get; set; }
}

public class OloOrder
{
  [JsonPropertyName("Order")]
  public OloOrderBody? Order { get; set; }
}

public class OloOrderBody
{
  [JsonPropertyName("Order_Type_ID")]
  public string? Type { get; set; }

  [JsonPropertyName("Order_Status_ID")]
  public int? Status { get; set; }

  [JsonPropertyName("ClientOrderNumber")]
  public string? WalkinOrderId { get; set; }

  [JsonPropertyName("Order_Confirmation")]
  public int? Confirmation { get; set; }

  [JsonPropertyName("Payments")]
  public OloOrderPayment[]? Payments { get; set; }

  [JsonPropertyName("ExternalOrderProducts")]
  public OloOrderProduct[]? Products { get; set; }
}

/// <summary>
/// Under the shared serialization context, which enables string enum conversion, these values
/// travel as names such as "Giftcard" rather than numbers.
/// </summary>
public enum OloPaymentType
{
  Cash,
  Credit,
  Loyalty,
  Giftcard,
  Other,
  Card,
  Ewallet,
  ThridPartyRedemption
}

public class OloOrderPayment
{
  public OloPaymentType Type { get; set; }

  public string Description { get; set; }

  public decimal Amount { get; set; }

  public string? PanSuffix { get; set; }

  public string? DpanSuffix { get; set; }

  public OloCardNetwork? CardNetwork { get; set; }

  public OloWalletType? WalletType { get; set; }
}

public record OloWebhook : ILoggable
{
  [JsonPropertyName("conversationId")]
  public memberofolo.Serialization.Olo.v1.Outbound.Order? Data { get; set; }

  public void Send()
  { }

  public string GetLogMessage(JsonSerializerOptions _)
  => "{}";
}

public static class OloWebhookExtension
{
  extension(OloWebhook @this)
  {
    // True only when the wrapped order, its external order number and that number's Value all
    // exist; a null record also returns false.
    public bool HasWalkinOrderId(out string? value)
    {
      value = @this?.Data?.ExternalOrderNumber?.Value;

      return value != null;
    }
  }
}
