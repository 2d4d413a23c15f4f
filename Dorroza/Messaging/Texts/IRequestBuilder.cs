using Dorroza.Messaging.Site;

namespace Dorroza.Messaging.Texts;

/// <summary>
/// Builds the text request for the server from a template and an order.
/// </summary>
internal interface IRequestBuilder
{
    TextRequest Build(TextMessage message, string phone, DateTimeOffset time, int expiryMinutes, IMessagingOrder? order, string? siteGuestFacingName, string siteName, TextTrigger textTrigger);
}
