using System;

namespace Dorroza.Ordering.State;

/// <summary>
/// A party in a queue. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IQueueParty
{
    string Name { get; }

    Guid PartyId { get; }
}
