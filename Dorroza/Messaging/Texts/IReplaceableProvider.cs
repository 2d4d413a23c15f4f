namespace Dorroza.Messaging.Texts;

/// <summary>
/// Gives the value of each named replaceable for an order.
/// </summary>
internal interface IReplaceableProvider
{
    IDictionary<string, string> GetReplaceables(IEnumerable<string> names, IMessagingOrder? order, string siteName);
}
