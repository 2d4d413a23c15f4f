/*
 * Picks which configured guest text message to send for a trigger, an optional destination and an
 * order. GetMessage filters the settings' guest messages, parses each body into text plus
 * placeholder names, sorts them by threshold from highest down and caches the array per trigger
 * and destination. Timed updates then go through GetTimedMessage, which compares how far the
 * order's finish time has moved with each threshold and checks what was already sent through
 * GetLastSent. Initialize must be called to hook the settings change event that empties the cache,
 * and one lock guards every read, fill and clear.
 */
using System.Collections.Generic;
using System.Linq;
using Dorroza.Settings;
using Dorroza.Settings.Site;
using Dorroza.State;

namespace Dorroza.Messaging.Texts
{
    internal class MessageProvider : IMessageProvider
    {
        private readonly System.Threading.Lock _lockObject;
        private readonly ITextMessageParser _messageParser;
        /// <summary>
        /// Keyed "trigger|destination", for example "TimedUpdate|3", or "TimedUpdate|" when
        /// destination is null, because a null int? formats as empty text.
        /// </summary>
        private readonly Dictionary<string, TextMessage[]> _messages;
        private readonly ISettingsService _settingsService;

        public MessageProvider(ISettingsService settingsService, ITextMessageParser messageParser)
        {
            _lockObject = new System.Threading.Lock();
            _messageParser = messageParser;
            _messages = new Dictionary<string, TextMessage[]>();
            _settingsService = settingsService;
        }

        public TextMessage? GetMessage(TextTrigger trigger, int? destination, System.DateTimeOffset time, IMessagingOrder? order)
        {
            var cacheKey = $"{trigger}|{destination}"; //don't check day because cache is cleared when settings update notification received

            using (_lockObject.EnterScope())
            {
                if (!_messages.TryGetValue(cacheKey, out var messages))
                {
                    // A TimedUpdate request also pulls in GuestApproaching messages, so one sorted
                    // array holds both kinds. A message limited by destination passes only when a
                    // destination is given and is in its list.
                    messages =
                        _settingsService.GetGuestMessages()
                            .Where(t => (t.Trigger == trigger ||
                                         (trigger == TextTrigger.TimedUpdate && t.Trigger == TextTrigger.GuestApproaching)) &&
                                        (!t.LimitedByDestination || (destination != null && t.Destinations.Contains(destination.Value))))
                            .Select(t =>
                            {
                                var parsed = _messageParser.Parse(t.Body);
                                return new TextMessage(parsed.Message, parsed.Replaceables, t);
                            })
                            .OrderByDescending(i => i.GuestMessage.Threshold)
                            .ToArray();

                    _messages.Add(cacheKey, messages);
                }

                // Other triggers get the highest-threshold match, or null when nothing matched.
                if (trigger == TextTrigger.TimedUpdate)
                {
                    return GetTimedMessage(messages, order);
                }

                return messages.FirstOrDefault();
            }
        }

        public void Initialize()
        {
            _settingsService.GuestMessageChanged += SettingsService_TextTemplateChanged;
        }

        /// <summary>
        /// Drift is ExpectedFinishTime minus InitialExpectedFinishTime in whole minutes, truncated,
        /// and is computed on the first pass, so an empty array returns null without touching the
        /// order; otherwise the order and both times must be set. The loop stops at the first hit,
        /// which is the largest threshold reached. Example: initial 12:00 and expected 12:25 give
        /// 25, so TimedUpdate thresholds 30, 20 and 10 skip 30 and stop at 20. That message is
        /// returned unless the last TimedUpdate sent had a threshold of 20 or more.
        /// </summary>
        private TextMessage? GetTimedMessage(TextMessage[] messages, IMessagingOrder? order)
        {
            int? current = null;

            foreach (var message in messages)
            {
                current ??= (int)(order!.ExpectedFinishTime - order.InitialExpectedFinishTime)!.Value.TotalMinutes;

                // GuestApproaching needs a negative drift, meaning an earlier finish: a drift of
                // -15 meets thresholds up to 15.
                if (message.GuestMessage.Trigger is TextTrigger.GuestApproaching)
                {
                    if (current < 0 && -current >= message.GuestMessage.Threshold!.Value)
                    {
                        //time variance is favorable to order has been sent a following order ready text for current threshold
                        return GetLastSent(order!, TextTrigger.GuestApproaching)?.Threshold >= message.GuestMessage.Threshold //send only once
                            ? null
                            : message;
                    }
                }
                else
                {
                    if (current > 0 && current >= message.GuestMessage.Threshold!.Value)
                    {
                        //time variance is unfavorable to order and has been sent a timed update text for current threshold
                        return GetLastSent(order!, TextTrigger.TimedUpdate)?.Threshold >= message.GuestMessage.Threshold //send only once
                            ? null
                            : message;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Walks the order's sent messages from the end of its list and returns the settings entry
        /// of the first one whose trigger matches. Returns null when no entry matches or none is
        /// found in settings.
        /// </summary>
        private GuestMessage GetLastSent(IMessagingOrder order, TextTrigger trigger)
        {
            foreach (var message in order.GuestMessages.Reverse())
            {
                var setting = _settingsService.GetGuestMessage(message.GuestMessage, false);

                if (setting != null && setting.Trigger == trigger)
                    return setting;
            }

            return null;
        }

        /// <summary>
        /// Drops every cached entry, whichever template number changed, so the next GetMessage
        /// rebuilds from current settings.
        /// </summary>
        private void SettingsService_TextTemplateChanged(int template)
        {
            using (_lockObject.EnterScope())
            {
                _messages.Clear();
            }
        }
    }
}
