namespace Dorroza.Settings;

/// <summary>
/// Which way an amount is rounded. Declared from its callers: nothing of this program calls it.
/// </summary>
public enum RoundingMethod
{
    Down,
    Nearest,
    Up
}
