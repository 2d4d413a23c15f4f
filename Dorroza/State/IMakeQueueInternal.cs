using System;
using System.Collections.Generic;

namespace Dorroza.State;

/// <summary>
/// Internal make queue. It takes batches as List values so that a group of items is added or
/// removed as a whole. The count properties on IMakeQueue are in quantity, not in number of items.
/// </summary>
internal interface IMakeQueueInternal : IMakeQueue
{
    /// <summary>
    /// Adds multiple items to the queue.
    /// </summary>
    /// <param name="item"></param>
    void AddItems(List<IMakeItemInternal> items);

    /// <summary>
    /// Gets internal item by id.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    IMakeItemInternal GetItemInternal(Guid id);

    /// <summary>
    /// Gets internal collection of items.
    /// </summary>
    /// <returns></returns>
    IReadOnlyList<IMakeItemInternal> GetItemsInternal();

    /// <summary>
    /// Removes multiple items from the queue.
    /// </summary>
    /// <param name="item"></param>
    void RemoveItems(List<IMakeItemInternal> items);
}
