using Dorroza.Validation;
using System.Reflection;

namespace Dorroza.State.Services.Validation;

/// <summary>
/// Validator for expo items.
/// </summary>
/// <param name="state">The state service.</param>
internal class ExpoItemValidator(IState state) : IStateValidator, IGuidIdValidator
{
    /// <summary>
    /// Gets the type of the validator.
    /// </summary>
    public string Type => "ExpoItem";

    /// <summary>
    /// Validates the expo item ID.
    /// </summary>
    /// <param name="id">The expo item ID.</param>
    /// <param name="context">The validation context.</param>
    /// <returns>True if the expo item ID is valid; otherwise, false.</returns>
    public bool Validate(Guid id, IValidationContext context)
    {
        // The item is valid only if station, expo queue, order and item all resolve. Any missing
        // link returns false.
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

        Guid? expoOrderId = GetExpoOrder(context);

        if (!expoOrderId.HasValue)
        {
            return false;
        }

        var expoOrder = expoQueue.GetOrder(expoOrderId.Value);

        if (expoOrder == null)
        {
            return false;
        }

        // Items are matched by Id. A duplicate Id still counts as found.
        var expoItem = expoOrder.Items.FirstOrDefault(x => x.Id == id);

        return expoItem != null;
    }

    private static Guid? GetExpoOrder(IValidationContext context)
    {
        // The order and station come by reflection from the object being validated. A type lacking
        // the property makes validation fail.
        var expoOrder = context.ObjectInstance.GetType().GetProperty("ExpoOrder");

        if (expoOrder == default(PropertyInfo))
        {
            return default;
        }

        // The property must hold a Guid. Unboxing null or another type throws rather than
        // returning null.
        return (Guid)expoOrder.GetValue(context.ObjectInstance)!;
    }

    private static int? GetStation(IValidationContext context)
    {
        var station = context.ObjectInstance.GetType().GetProperty("Station");

        if (station == default(PropertyInfo))
        {
            return default;
        }

        // The property must hold an int. Null or another type throws on unboxing.
        return (int)station.GetValue(context.ObjectInstance)!;
    }
}
