using System;
using System.Collections.Generic;

namespace Dorroza.Ordering.State;

/// <summary>
/// A queue of waiting parties. Declared from its callers: nothing of this program calls it.
/// </summary>
public interface IQueue
{
    IReadOnlyList<IQueueParty> Parties { get; }

    event EventHandler<QueueChangedEventArgs>? QueueChanged;
}
