using Dorroza.State;

namespace Dorroza.Shell.Calculators;

/// <summary>
/// Calculator for expo orders on <see cref="Stations.Expo.ExpoBoard"/>
/// </summary>
internal interface IExpoOrderCalculator
{
    /// <summary>
    /// Calculates the expected pixel height of a <see cref="IExpoOrder"/>
    /// </summary>
    /// <param name="order">The expo order to base off</param>
    /// <returns>The pixel height of the order</returns>
    int CalculateOrderHeight(IExpoOrder order);

    /// <summary>
    /// Calculates the expected pixel height of a <see cref="IOrderItem"/>
    /// </summary>
    /// <param name="item">The item to base off</param>
    /// <returns>The pixel height of the item</returns>
    int CalculateItemHeight(IOrderItem item);
}
