/*
 * Code-behind for a warning indicator, holding an inline SVG icon string and two parameters,
 * Visible and Tooltip, where Tooltip defaults to empty rather than null.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Components.Display;

public partial class ConfigWarning : ComponentBase
{
  private const string WarningIcon =
    "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><g><path d=\"M12,5.99L19.53,19H4.47L12,5.99 M12,2L1,21h22L12,2L12,2z\"/><polygon points=\"13,16 11,16 11,18 13,18\"/><polygon points=\"13,10 11,10 11,15 13,15\"/></g></g></g>";

  [Parameter]
  public bool Visible { get; set; }

  [Parameter]
  public string Tooltip { get; set; } = "";
}
