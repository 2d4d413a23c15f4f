/*
 * Popup filter for choosing one starting character, with the choice stored in the shared
 * selected-filter service. Selected and Options come from the parent. When Options is empty or no
 * longer contains Selected, the filter closes and clears StartsWith. Opening the popup clears any
 * Destination value in the service.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Dorroza.Components.Device;
using Dorroza.Shell.Services;

namespace Dorroza.Shell.Components.Filters;

public partial class StartsWithFilter: ComponentBase
{
  private const string FilterIcon =
    "<g><path d=\"M0,0h24 M24,24H0\" fill=\"none\"/><path d=\"M7,6h10l-5.01,6.3L7,6z M4.25,5.61C6.27,8.2,10,13,10,13v6c0,0.55,0.45,1,1,1h2c0.55,0,1-0.45,1-1v-6 c0,0,3.72-4.8,5.74-7.39C20.25,4.95,19.78,4,18.95,4H5.04C4.21,4,3.74,4.95,4.25,5.61z\"/><path d=\"M0,0h24v24H0V0z\" fill=\"none\"/></g>";

  /// <summary>
  /// A to Z followed by 0 to 9, from character codes 65 to 90 and then 48 to 57.
  /// </summary>
  private readonly IEnumerable<char> _values =
    Enumerable.Range(65, 26).Select(x => (char)x)
      .Concat(Enumerable.Range(0, 10).Select(x => (char)(48 + x)));

  [Parameter]
  public IEnumerable<char> Options { get; set; }

  [Parameter]
  public char? Selected { get; set; }

  [Inject]
  private ISelectedFilterService SelectedFilterService { get; set; }

  private bool _open;

  protected override void OnParametersSet()
  {
    if (Selected != null)
    {
      if (!Options.Contains((char)Selected))
      {
        Clear();
      }
    }
  }

  private void Open()
  {
    // Toggles, so the same handler both opens and closes the popup.
    _open = !_open;

    if (_open)
    {
      if (SelectedFilterService.Destination != null)
      {
        SelectedFilterService.Destination = null;
      }
    }
  }

  private void Changed()
  {
    if (IsDisabled())
    {
      Clear();
    }
  }

  private void Clear()
  {
    _open = false;

    if (SelectedFilterService.StartsWith != null)
    {
      SelectedFilterService.StartsWith = null;
    }
  }

  private void Hide()
  {
    _open = false;
  }

  private void OnSelected(char c)
  {
    // Picking the character that is already selected turns the filter off.
    if (SelectedFilterService.StartsWith == c)
    {
      SelectedFilterService.StartsWith = null;
    } else
    {
      SelectedFilterService.StartsWith = c;
    }
  }

  private Variant GetVariant()
  {
    // Outlined only while nothing is selected and the popup is closed.
    if (!Selected.HasValue && !_open)
    {
      return Variant.Outlined;
    }
    return Variant.Filled;
  }

  private Color GetColor(char c)
  {
    return Selected == c ? Color.Primary : Color.Default;
  }

  private bool IsDisabled()
  {
    return !Options.Any();
  }

}
