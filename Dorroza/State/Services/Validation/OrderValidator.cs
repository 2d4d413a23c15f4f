using System;
using Dorroza.Validation;

namespace Dorroza.State.Services.Validation;

/// <summary>
/// Represents a validator for order state.
/// </summary>
/// <param name="state">The state.</param>
internal class OrderValidator(IState state) : IStateValidator
{
    private readonly IState _state = state;

    /// <summary>
    /// Gets the validator type.
    /// </summary>
    public string Type => "Order";

    /// <summary>
    /// Validates the specified identifier.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <param name="context">The validation context.</param>
    /// <returns><c>true</c> if valid; otherwise, <c>false</c>.</returns>
    public bool Validate(Guid id, IValidationContext context)
    {
        // Orders are global, so no station is needed and the context is ignored.
        return _state.GetOrder(id) is not null;
    }
}
