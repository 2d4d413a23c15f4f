using Dorroza.Validation;
using System.Reflection;

namespace Dorroza.State.Services.Validation;

/// <summary>
/// Validator for expo orders.
/// </summary>
/// <param name="state">The state service.</param>
internal class ExpoOrderValidator(IState state) : IStateValidator, IGuidIdValidator
{
    /// <summary>
    /// Gets the type of the validator.
    /// </summary>
    public string Type => "ExpoOrder";

    /// <summary>
    /// Validates the expo order ID.
    /// </summary>
    /// <param name="id">The expo order ID.</param>
    /// <param name="context">The validation context.</param>
    /// <returns>True if the expo order ID is valid; otherwise, false.</returns>
    public bool Validate(Guid id, IValidationContext context)
    {
        // The order is valid only if it exists in the expo queue of the station named on the
        // validated object.
        int? station = GetStation(context);

        if (!station.HasValue)
        {
            return false;
        }

        // A station without an expo queue gets none created here.
        var expoQueue = state.GetExpoQueue(station.Value, createIfMissing: false);

        if (expoQueue == null)
        {
            return false;
        }

        var expoOrder = expoQueue.GetOrder(id);

        return expoOrder != null;
    }

    private static int? GetStation(IValidationContext context)
    {
        // This looks up the Station property by name. A type without it makes validation return
        // false, and a non-int value throws on unboxing.
        var station = context.ObjectInstance.GetType().GetProperty("Station");

        if (station == default(PropertyInfo))
        {
            return default;
        }

        return (int)station.GetValue(context.ObjectInstance)!;
    }
}
