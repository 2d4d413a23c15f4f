/*
 * Tracks which party sits at a table and the table's status: SeatParty links a party and sets
 * Seated, and Close unlinks it and sets Clean.
 */
namespace Dorroza.Ordering.State
{
    internal class Table : ITable
    {
        private Guid? _currentPartyId;
        private readonly Guid _id;
        private TableStatus _status;

        internal Guid? CurrentPartyId => _currentPartyId;

        public Guid Id => _id;

        public TableStatus Status => _status;

        /// <summary>
        /// Status starts at the enum's default value until the table is first seated or closed.
        /// </summary>
        internal Table(Guid id)
        {
            _id = id;
        }

        internal void Close()
        {
            _currentPartyId = null;
            _status = TableStatus.Clean;
        }

        internal void SeatParty(Guid partyId)
        {
            _currentPartyId = partyId;
            _status = TableStatus.Seated;
        }
    }
}
