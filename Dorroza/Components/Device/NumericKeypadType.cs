namespace Dorroza.Components.Device;

/// <summary>
/// What a NumericKeypad enters: whole numbers, an amount with two decimals, or a masked passcode.
/// </summary>
public enum NumericKeypadType
{
    Integer,
    Currency,
    Passcode
}
