namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// Where an ordered item's price comes from. Declared from its callers: the members they use.
/// </summary>
public enum ItemPriceMethod
{
    Default,
    Modifier
}
