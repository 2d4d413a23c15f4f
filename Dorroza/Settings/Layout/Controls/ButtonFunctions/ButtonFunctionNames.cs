namespace Dorroza.Settings.Layout.Controls.ButtonFunctions;

/// <summary>
/// The names of the button functions, as buttons name them. Declared from its callers: the names they use.
/// </summary>
public static class ButtonFunctionNames
{
    public const string AddOrderToParty = "AddOrderToParty";
    public const string AddPanelsToScreen = "AddPanelsToScreen";
    public const string AssignCashDrawer = "AssignCashDrawer";
    public const string ClockIn = "ClockIn";
    public const string ClockOut = "ClockOut";
    public const string DisplayMessage = "DisplayMessage";
    public const string EndBreak = "EndBreak";
    public const string Exit = "Exit";
    public const string Macro = "Macro";
    public const string StartBreak = "StartBreak";
}
