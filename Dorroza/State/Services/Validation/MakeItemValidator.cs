using System;
using System.Reflection;
using Dorroza.Validation;

namespace Dorroza.State.Services.Validation;

/// <summary>
/// Represents a validator for make item state.
/// </summary>
/// <param name="state">The state.</param>
internal class MakeItemValidator(IState state) : IStateValidator
{
    private readonly IState _state = state;

    /// <summary>
    /// Gets the validator type.
    /// </summary>
    public string Type => "MakeItem";

    /// <summary>
    /// Validates the specified identifier.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <param name="context">The validation context.</param>
    /// <returns><c>true</c> if valid; otherwise, <c>false</c>.</returns>
    public bool Validate(Guid id, IValidationContext context)
    {
        // Make items are scoped to a station, so the station must be read from the validated
        // object first.
        int? station = GetStation(context);

        if (station is null)
        {
            return false;
        }

        // The lookup uses false, so a station with no make queue fails instead of getting one.
        var makeQueue = _state.GetMakeQueue(station.Value, false);

        if (makeQueue is null)
        {
            return false;
        }

        return makeQueue.GetItem(id) is not null;
    }

    private static int? GetStation(IValidationContext context)
    {
        PropertyInfo? property = context.ObjectInstance.GetType()
                                                       .GetProperty("Station");

        if (property is null)
        {
            return null;
        }

        // The cast throws if "Station" is not an int or holds null.
        return (int)property.GetValue(context.ObjectInstance)!;
    }
}
