using System;
using System.Reflection;
using Dorroza.Validation;

namespace Dorroza.State.Services.Validation;

/// <summary>
/// Represents a validator for fulfillment order state.
/// </summary>
/// <param name="state">The state.</param>
internal class FulfillmentOrderValidator(IState state) : IStateValidator
{
    private readonly IState _state = state;

    /// <summary>
    /// Gets the validator type.
    /// </summary>
    public string Type => "FulfillmentOrder";

    /// <summary>
    /// Validates the specified identifier.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <param name="context">The validation context.</param>
    /// <returns><c>true</c> if valid; otherwise, <c>false</c>.</returns>
    public bool Validate(Guid id, IValidationContext context)
    {
        // Without a "Station" property on the validated object the order cannot be located and
        // validation fails.
        int? station = GetStation(context);

        if (station is null)
        {
            return false;
        }

        // The lookup uses false, so an unknown station yields null rather than a new queue.
        IFulfillmentQueue? fulfillmentQueue = _state.GetFulfillmentQueue(station.Value, false);

        if (fulfillmentQueue is null)
        {
            return false;
        }

        // The order id is matched only within this station's fulfillment queue.
        return fulfillmentQueue.GetOrder(id) is not null;
    }

    private static int? GetStation(IValidationContext context)
    {
        PropertyInfo? property = context.ObjectInstance.GetType()
                                                       .GetProperty("Station");

        if (property is null)
        {
            return null;
        }

        // The cast throws if the property is not an int or holds null.
        return (int)property.GetValue(context.ObjectInstance)!;
    }
}
