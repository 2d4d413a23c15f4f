/*
 * Code-behind that gives this ordering-based component a nullable Course parameter.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;

using Dorroza.Shell.Views.Bases;

namespace Dorroza.Shell.Views.Components.PartyNavigator;
public partial class CourseActionsComponent : BaseOrderingComponent
{
    /// <summary>
    /// Stays null unless the parent supplies it.
    /// </summary>
    [Parameter] public string? Course { get; set; }
}
