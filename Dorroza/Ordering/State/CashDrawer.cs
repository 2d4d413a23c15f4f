/*
 * Tracks a cash drawer by id and the till currently assigned to it.
 */
using System;

namespace Dorroza.Ordering.State
{
    internal class CashDrawer : ICashDrawer
    {
        private readonly Guid _id;

        private Guid? _currentTillId;

        internal CashDrawer(Guid id)
        {
            _id = id;
        }

        /// <summary>
        /// Null until SetCurrentTillId is first called; after that it can be replaced but not
        /// cleared.
        /// </summary>
        public Guid? CurrentTillId => _currentTillId;

        public Guid Id => _id;

        internal void SetCurrentTillId(Guid tillId)
        {
            _currentTillId = tillId;
        }
    }
}
