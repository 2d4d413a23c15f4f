namespace Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// The parameters a button passes to its function. Declared from its callers.
/// </summary>
public interface IButtonFunctionParameters
{
}
