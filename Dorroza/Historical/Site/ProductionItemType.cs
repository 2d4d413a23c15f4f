namespace Dorroza.Historical.Site;
/// <summary>
/// Site Specific
/// </summary>
public enum ProductionItemType 
{
    /// <summary>
    /// The item/order is being produced.
    /// </summary>
    Make, 
    /// <summary>
    /// The item/order has completed making and is being expoed.
    /// </summary>
    Expo
}
