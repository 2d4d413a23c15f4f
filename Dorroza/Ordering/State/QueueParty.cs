/*
 * Holds a queued party's id and a copy of its name, which Queue.UpdatePartyName refreshes when the
 * party is renamed.
 */
namespace Dorroza.Ordering.State
{
    internal class QueueParty : IQueueParty
    {
        private string _name;
        private readonly Guid _partyId;

        public string Name => _name;

        public Guid PartyId => _partyId;

        internal QueueParty(Guid partyId, string name)
        {
            _name = name;
            _partyId = partyId;
        }

        internal void UpdateName(string name)
        {
            _name = name;
        }
    }
}
