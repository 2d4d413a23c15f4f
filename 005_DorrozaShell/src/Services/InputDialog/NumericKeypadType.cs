namespace Dorroza.Shell.Views.Components;

/// <summary>
/// What the numeric keypad takes. Declared from its callers: the members they use.
/// </summary>
public enum NumericKeypadType
{
    Integer,
    Money,
    Passcode
}
