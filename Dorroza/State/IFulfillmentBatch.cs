/*
 * Fulfillment batch: a creation time and the id expo orders look it up by.
 */
using System;

namespace Dorroza.State;

public interface IFulfillmentBatch
{
    DateTimeOffset CreatedTime { get; }
    Guid Id { get; }
}
