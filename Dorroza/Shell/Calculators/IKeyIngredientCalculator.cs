using Dorroza.State;

namespace Dorroza.Shell.Calculators;

/// <summary>
/// Calculates the key ingredient counts for a make item.
/// </summary>
internal interface IKeyIngredientCalculator
{
    /// <summary>
    /// Calculates the key ingredient counts for the specified make item.
    /// </summary>
    /// <param name="makeItem">The make item to calculate key ingredient counts for.</param>
    /// <returns>A dictionary mapping key ingredient IDs to their counts.</returns>
    Dictionary<int, int> Calculate(IMakeItem makeItem);
}
