using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// The item to order and how it is priced. Declared from its callers: the properties they use.
/// </summary>
public class OrderItemParameters : IButtonFunctionParameters
{
    public Guid ItemId { get; set; }
    public decimal? Price { get; set; }
    public ItemPriceMethod PriceMethod { get; set; }
}
