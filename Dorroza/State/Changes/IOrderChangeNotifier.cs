using System;

namespace Dorroza.State.Changes;

/// <summary>
/// Interface for order change notifications.
/// All changes returned in the order they occurred.
/// </summary>
public interface IOrderChangeNotifier
{
    /// <summary>
    /// Order change events, raised in the order the changes occurred.
    /// </summary>
    event Action<OrderChange> Canceled;
    event Action<OrderTimeChange> ExpectedFinishTimeChanged;
    event Action<OrderChange> Finished;
    event Action<OrderChange> Fulfilled;
    event Action<OrderChange> Ready;
    event Action<OrderChange> Received;
    event Action<OrderChange> Released;
    event Action<OrderChange> Started;
    event Action<OrderChange> Updated;
}
