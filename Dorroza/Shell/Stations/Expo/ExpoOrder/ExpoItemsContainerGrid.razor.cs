/*
 * Exposes the expo order a parent component passes in; no logic here.
 */
using Dorroza.State;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Shell.Stations.Expo.ExpoOrder;

public partial class ExpoItemsContainerGrid : ComponentBase
{
    [Parameter]
    public IExpoOrder ExpoOrder { get; set; } = null!;
}
