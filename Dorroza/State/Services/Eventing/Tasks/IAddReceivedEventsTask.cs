/*
 * Task that adds a batch of received events, raising EventAdded per applied event.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dorroza.State.Eventing;

namespace Dorroza.State.Services.Eventing.Tasks;

internal interface IAddReceivedEventsTask
{
    event Action<IEvent> EventAdded;

    Task<List<EventIdentifier>?> ExecuteAsync();
}
