/*
 * Holds a till's id, optional bank and current cash drawer, plus a no-sale count that only ever
 * rises, through IncrementNoSaleCount.
 */
using Dorroza.State;

namespace Dorroza.Ordering.State
{
    internal class Till : ITill
    {
        private readonly Guid? _bankId;
        private Guid? _currentCashDrawerId;
        private readonly Guid _id;
        private readonly bool _isPublic;
        private Guid? _mostRecentCashDrawerId;
        private int _noSaleCount;

        public Guid? BankId => _bankId;
        public Guid? CurrentCashDrawerId => _currentCashDrawerId;
        internal Guid Id => _id;
        public bool IsPublic => _isPublic;
        internal int NoSaleCount => _noSaleCount;

        /// <summary>
        /// Neither IsPublic nor the most recent drawer id is set here, so they keep false and null.
        /// </summary>
        internal Till(Guid id, Guid cashDrawerId, Guid? bankId = null)
        {
            _bankId = bankId;
            _currentCashDrawerId = cashDrawerId;
            _id = id;
        }

        internal void IncrementNoSaleCount()
        {
            _noSaleCount++;
        }
    }
}
