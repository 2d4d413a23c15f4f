using Dorroza.Printing.Serialization;
using Dorroza.Printing.Templates.Elements;
using System.Text.Json.Serialization;

namespace Dorroza.Printing.Documents;

/// <summary>
/// Serialized with the one-letter names f, i and o and short GUID strings, so the QR payload stays
/// small.
/// </summary>
public class QRCodeData
{
    #region Methods

    /// <summary>
    /// Every function needs a non-empty OrderId; the finish, approve and process item functions also
    /// need a non-empty ItemId.
    /// </summary>
    public bool IsValid()
    {
        if (Function == QRCodeFunction.None) return false;
        if (OrderId == Guid.Empty) return false;

        if (Function == QRCodeFunction.FinishItem ||
            Function == QRCodeFunction.ApproveItem ||
            Function == QRCodeFunction.ProcessItem)
        {
            if (ItemId == Guid.Empty) return false;
        }

        return true;
    }

    #endregion

    #region Properties

    /// <summary>
    /// The function to use when the QR code is scanned.
    /// </summary>
    [JsonPropertyName("f")]
    public required QRCodeFunction Function { get; init; }

    /// <summary>
    /// The UUID of the item. Some functions also require the id of the order. 
    /// </summary>
    [JsonPropertyName("i")]
    [JsonConverter(typeof(ShortGuidConverter))]
    public Guid ItemId { get; init; }

    /// <summary>
    /// The UUID of the order when the function requires it.
    /// </summary>
    [JsonPropertyName("o")]
    [JsonConverter(typeof(ShortGuidConverter))]
    public required Guid OrderId { get; init; }

    #endregion
}
