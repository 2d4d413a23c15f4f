/*
 * Declares finding the orders a full sync must pull and push.
 */
using Dorroza.State.AdvanceOrders.Site;

namespace Dorroza.Ordering.AdvanceOrders.Synchronization;

internal interface IFullSyncOrderIdentifier
{
    Task<FullSyncOrderIdentifierResult?> IdentifyOrdersAsync(
        CancellationToken cancellationToken
    );
}
