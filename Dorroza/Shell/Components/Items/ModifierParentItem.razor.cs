/*
 * Displays an order item and resolves station numbers to display names through the settings
 * service.
 */
using Dorroza.Settings;
using Dorroza.State;
using Microsoft.AspNetCore.Components;
using MudBlazor;

#nullable disable

namespace Dorroza.Shell.Components.Items;

public partial class ModifierParentItem : ComponentBase
{
    #region Parameters

    [Parameter]
    public IOrderItem OrderItem { get; set; } = default!;

    #endregion

    #region Inject

    [Inject]
    private ISettingsService SettingsService { get; set; } = default!;

    #endregion

    #region Methods

    /// <summary>
    /// Stations with no settings entry or no name fall back to the number, so station 7 shows "#7".
    /// </summary>
    private string GetStationName(int number) =>
        SettingsService.GetStation(number, false)?.Name ?? $"#{number}";

    #endregion
}
