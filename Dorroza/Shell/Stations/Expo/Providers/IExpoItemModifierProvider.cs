using Dorroza.Shell.Stations.Expo.Models;
using Dorroza.State;

namespace Dorroza.Shell.Stations.Expo.Providers;

/// <summary>
/// The modifiers of an order item as the expo station shows them.
/// </summary>
internal interface IExpoItemModifierProvider
{
    List<ExpoItemModifier> GetExpoItemModifiers(IOrderItem orderItem);
}
