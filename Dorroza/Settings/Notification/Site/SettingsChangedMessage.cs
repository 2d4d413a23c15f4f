/*
 * Wraps a list of changed type strings as an IMessage; the constructor stores the caller's list
 * reference, and ChangedTypes returns that same list.
 */
using System.Collections.Generic;
using Dorroza.Notification.Site;

namespace Dorroza.Settings.Notification.Site
{
    public class SettingsChangedMessage : IMessage
    {
        private readonly List<string> _changedTypes;

        public SettingsChangedMessage(List<string> changedTypes)
        {
            this._changedTypes = changedTypes;
        }

        public List<string> ChangedTypes
        {
            get { return _changedTypes; }
        }
    }
}
