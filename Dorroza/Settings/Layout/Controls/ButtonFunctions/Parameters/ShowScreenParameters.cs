namespace Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// The screen to show. Declared from its callers: the properties they use.
/// </summary>
public class ShowScreenParameters : IButtonFunctionParameters
{
    public Guid ScreenId { get; set; }
}
