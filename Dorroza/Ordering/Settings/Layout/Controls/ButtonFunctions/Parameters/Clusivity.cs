namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// Which items a hold takes: the selected ones, the others, or all. Declared from its callers: the members they use.
/// </summary>
public enum Clusivity
{
    Exclusive,
    Inclusive,
    Unconditional
}
