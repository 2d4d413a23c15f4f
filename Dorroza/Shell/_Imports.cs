/*
 * Imports Blazor, MudBlazor and shell service namespaces and declares a placeholder component.
 */
using System.Net.Http;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.JSInterop;
using MudBlazor;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.Mqtt;
using Dorroza.Shell.Services.Printing;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Services.Theme;
using Dorroza.Shell.Services.Views;
using Dorroza.Shell.Services.Wait;

namespace Dorroza.Shell;

public class _Imports : ComponentBase
{
    /// <summary>
    /// Adds nothing to the builder, so rendering this component produces no markup.
    /// </summary>
    protected override void BuildRenderTree( RenderTreeBuilder __builder )
    {
    }
}
