namespace Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// The message to show. Declared from its callers: the properties they use.
/// </summary>
public class DisplayMessageParameters : IButtonFunctionParameters
{
    public string Message { get; set; }
}
