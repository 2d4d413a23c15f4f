/*
 * Carries the changed item to ItemChanged subscribers, exposing it only through its IItem
 * interface.
 */
using System;

namespace Dorroza.Ordering.State
{
    public class ItemChangedEventArgs : EventArgs
    {
        private readonly Item _item;


        internal ItemChangedEventArgs(Item item)
        {
            _item = item;
        }

        public IItem Item => _item;
    }
}
