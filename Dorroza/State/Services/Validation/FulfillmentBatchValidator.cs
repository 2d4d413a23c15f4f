/*
 * Reports whether a Guid names a fulfillment batch in an expo order held in a station's expo
 * queue. The station number and expo order id are read by reflection from the validated object's
 * "Station" and "ExpoOrder" properties. Each missing step (either property, the queue, the order)
 * returns false instead of throwing. Example: an object with Station 3 and ExpoOrder X is valid
 * only if station 3's expo queue holds order X and X has a batch with that id.
 */
using System;
using System.Linq;
using System.Reflection;
using Dorroza.Validation;

namespace Dorroza.State.Services.Validation;

/// <summary>
/// Represents a validator for fulfillment batch state.
/// </summary>
/// <param name="state">The state.</param>
internal class FulfillmentBatchValidator(IState state) : IStateValidator
{
    /// <summary>
    /// The state is only read here, through the expo queue lookups.
    /// </summary>
    private readonly IState _state = state;

    /// <summary>
    /// Gets the validator type.
    /// </summary>
    public string Type => "FulfillmentBatch";

    /// <summary>
    /// Validates the specified identifier.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <param name="context">The validation context.</param>
    /// <returns><c>true</c> if valid; otherwise, <c>false</c>.</returns>
    public bool Validate(Guid id, IValidationContext context)
    {
        var station = GetStation(context);

        if (station is null)
        {
            return false;
        }

        var expoQueue = _state.GetExpoQueue(station.Value, false);

        if (expoQueue is null)
        {
            return false;
        }

        var order = GetOrder(context);

        if (order is null)
        {
            return false;
        }

        var expoOrder = expoQueue.GetOrder(order.Value);

        if (expoOrder is null)
        {
            return false;
        }

        // The batches are scanned for a matching Id, so the result is true if any batch has that
        // id.
        return expoOrder.FulfillmentBatches.FirstOrDefault(x => x.Id == id) is not null;
    }

    private static int? GetStation(IValidationContext context)
    {
        var property = context.ObjectInstance.GetType()
                                             .GetProperty("Station");

        if (property is null)
        {
            return null;
        }

        // The property must hold an int. A value of another type makes the unboxing cast throw
        // rather than return null.
        return (int)property.GetValue(context.ObjectInstance)!;
    }

    private static Guid? GetOrder(IValidationContext context)
    {
        var property = context.ObjectInstance.GetType()
                                             .GetProperty("ExpoOrder");

        if (property is null)
        {
            return null;
        }

        // The property must hold a Guid; the cast throws for any other type, including a null
        // value.
        return (Guid)property.GetValue(context.ObjectInstance)!;
    }
}
