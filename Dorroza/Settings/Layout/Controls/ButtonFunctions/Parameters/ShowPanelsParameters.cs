namespace Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// The panels to show. Declared from its callers: the properties they use.
/// </summary>
public class ShowPanelsParameters : IButtonFunctionParameters
{
    public List<Guid> PanelIds { get; set; } = new List<Guid>();
    public bool SaveCurrent { get; set; }
}
