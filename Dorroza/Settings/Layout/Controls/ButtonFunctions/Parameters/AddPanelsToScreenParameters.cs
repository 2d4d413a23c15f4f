namespace Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// The panels to add to the screen. Declared from its callers: the properties they use.
/// </summary>
public class AddPanelsToScreenParameters : IButtonFunctionParameters
{
    public List<Guid> PanelIds { get; set; } = new List<Guid>();
}
