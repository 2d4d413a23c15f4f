/*
 * Immutable pairing of a parsed template's text and placeholder names with the guest message
 * setting it came from.
 */
using System.Collections.Generic;
using Dorroza.Settings.Site;

namespace Dorroza.Messaging.Texts
{
    internal class TextMessage
    {
        public TextMessage(string message, IReadOnlyList<string> replaceables, GuestMessage guestMessage)
        {
            GuestMessage = guestMessage;
            Message = message;
            Replaceables = replaceables;
        }

        internal GuestMessage GuestMessage { get; }

        internal string Message { get; }

        internal IReadOnlyList<string> Replaceables { get; }
    }
}
