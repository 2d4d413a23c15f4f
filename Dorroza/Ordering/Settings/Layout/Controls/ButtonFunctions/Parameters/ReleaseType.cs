namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// When held items are released. Declared from its callers: the members they use.
/// </summary>
public enum ReleaseType
{
    Unconditional,
    WithDelay,
    WithSpecificDelay
}
