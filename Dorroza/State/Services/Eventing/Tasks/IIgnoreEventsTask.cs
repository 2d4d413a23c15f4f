/*
 * Ignores a list of events and returns only those this call newly ignored.
 */
using System.Collections.Generic;
using Dorroza.State.Eventing;
using System.Threading.Tasks;
using System.Threading;

namespace Dorroza.State.Services.Eventing.Tasks;

internal interface IIgnoreEventsTask
{
    Task<List<EventIdentifier>> ExecuteAsync(CancellationToken cancellationToken);
}
