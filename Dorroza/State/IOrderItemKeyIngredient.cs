namespace Dorroza.State;

/// <summary>
/// Designates a product special for production.
/// </summary>
public interface IOrderItemKeyIngredient
{
    /// <summary>
    /// An id referencing a production specified key ingredient.
    /// </summary>
    /// <remarks>
    /// The order provider groomed the data to find special ingredients (like 'with ____') and formatted the data to enable easy processing downstream.
    /// </remarks>
    int KeyIngredient { get; init; }

    /// <summary>
    /// Amount of the product unit that was included (as opposed to add being added or removed in production).
    /// </summary>
    int Multiplier { get; init; }
}
