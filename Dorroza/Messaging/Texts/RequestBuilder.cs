/*
 * Turns a chosen text message into a text request for a phone. It works out the send time and
 * expiry and fills placeholders through the replaceable provider and the message builder.
 */
using Dorroza.Messaging.Site;
using Dorroza.Settings.Site;

namespace Dorroza.Messaging.Texts
{
    internal class RequestBuilder : IRequestBuilder
    {
        private readonly ITextMessageBuilder _messageBuilder;
        private readonly IReplaceableProvider _replaceableProvider;

        public RequestBuilder(ITextMessageBuilder messageBuilder, IReplaceableProvider replaceableProvider)
        {
            _messageBuilder = messageBuilder;
            _replaceableProvider = replaceableProvider;
        }

        public TextRequest Build(TextMessage message, string phone, System.DateTimeOffset time, int expiryMinutes, IMessagingOrder? order, string? siteGuestFacingName, string siteName, TextTrigger textTrigger)
        {
            var expiry = time.AddMinutes(expiryMinutes);
            System.DateTimeOffset? scheduledAt = null;

            // A delay moves both the scheduled send and the expiry, so the message keeps its full
            // lifetime after it is sent. Example: time 12:00, expiry 30 and delay 10 give
            // ScheduledAt 12:10 and Expiry 12:40. Without a delay, ScheduledAt stays null.
            if (message.GuestMessage.Delay != null)
            {
                scheduledAt = time.AddMinutes(message.GuestMessage.Delay.Value);
                expiry = expiry.AddMinutes(message.GuestMessage.Delay.Value);
            }

            // The guest-facing name, when set, is used only inside the message text; the request's
            // SiteName field keeps siteName.
            var messageSiteName = string.IsNullOrEmpty(siteGuestFacingName) ? siteName : siteGuestFacingName;

            return new TextRequest
            {
                Created = time,
                Expiry = expiry,
                GuestMessage = message.GuestMessage.Number,
                GuestMessageName = message.GuestMessage.Name,
                Id = System.Guid.NewGuid(),
                Message = BuildMessage(message, order, messageSiteName),
                Order = order?.Id,
                OrderName = order?.Name,
                Phone = phone,
                SiteName = siteName,
                Trigger = textTrigger,
                ScheduledAt = scheduledAt
            };
        }

        /// <summary>
        /// A template with no placeholders is returned as it is, and neither provider is called.
        /// </summary>
        private string BuildMessage(TextMessage message, IMessagingOrder? order, string siteName)
        {
            if (message.Replaceables.Count == 0)
                return message.Message;

            var replaceables = _replaceableProvider.GetReplaceables(message.Replaceables, order, siteName);
            return _messageBuilder.Build(message.Message, replaceables);
        }
    }
}
