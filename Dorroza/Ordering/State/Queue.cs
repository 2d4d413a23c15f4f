/*
 * Keeps the parties waiting in a queue, each stored as a small QueueParty holding the party id and
 * name. A list keeps arrival order for Parties, while a dictionary keyed by party id gives direct
 * lookup, and every add and remove updates both. Each change raises QueueChanged on a thread-pool
 * task, so callers do not wait for handlers.
 */
namespace Dorroza.Ordering.State
{
    internal class Queue : IQueue
    {
        private readonly Guid _id;
        /// <summary>
        /// The list and the lookup must always hold the same entries.
        /// </summary>
        private readonly List<QueueParty> _parties = new List<QueueParty>();
        private readonly Dictionary<Guid, QueueParty> _partyLookup = new Dictionary<Guid, QueueParty>();

        internal Guid Id => _id;

        public IReadOnlyList<IQueueParty> Parties => _parties;

        public event EventHandler<QueueChangedEventArgs>? QueueChanged;

        internal Queue(Guid id)
        {
            _id = id;
        }

        /// <summary>
        /// Dictionary.Add throws for a party id already in the queue, and because it runs before
        /// the list add, a duplicate leaves both collections unchanged and raises no event.
        /// </summary>
        internal void AddParty(IParty party)
        {
            var queueParty = new QueueParty(party.Id, party.Name);

            _partyLookup.Add(party.Id, queueParty);
            _parties.Add(queueParty);

            ReportChange(QueueChangeType.PartyAdded, queueParty);
        }

        /// <summary>
        /// An id that is not in the queue is ignored and raises no event.
        /// </summary>
        internal void RemoveParty(Guid partyId)
        {
            if (_partyLookup.TryGetValue(partyId, out var party))
            {
                _parties.Remove(party);
                _partyLookup.Remove(partyId);

                ReportChange(QueueChangeType.PartyRemoved, party);
            }
        }

        /// <summary>
        /// The handlers run later on the thread pool and receive the live QueueParty, so they see
        /// its state at the time they run.
        /// </summary>
        private void ReportChange(QueueChangeType type, QueueParty party)
        {
            var args = new QueueChangedEventArgs(type, party);

            Task.Run(() =>
            {
                QueueChanged?.Invoke(this, args);
            });
        }

        /// <summary>
        /// The queue copies the name when a party is added, so a rename must come through here; a
        /// party that is not in the queue makes the indexer throw KeyNotFoundException.
        /// </summary>
        internal void UpdatePartyName(IParty party)
        {
            var queueParty = _partyLookup[party.Id];
            queueParty.UpdateName(party.Name);

            ReportChange(QueueChangeType.PartyUpdated, queueParty);
        }
    }

    public class QueueChangedEventArgs : EventArgs
    {
        private readonly QueueParty _party;
        private readonly QueueChangeType _type;

        public IQueueParty Party
        {
            get
            {
                return this._party;
            }
        }

        public QueueChangeType Type
        {
            get
            {
                return _type;
            }
        }

        internal QueueChangedEventArgs(QueueChangeType type, QueueParty party)
        {
            _party = party;
            _type = type;
        }
    }
}
