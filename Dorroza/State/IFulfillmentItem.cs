using System;

namespace Dorroza.State;

/// <summary>
/// Station item at a fulfillment step. Id links it back to its order item, and Step records which
/// workflow position it came from.
/// </summary>
public interface IFulfillmentItem : IStationItem
{
    /// <summary>
    /// Id to link with order item.
    /// </summary>
    Guid Id { get; }

    /// <summary>
    /// The step the fulfillment occurred at.
    /// </summary>
    int Step { get; }

}
