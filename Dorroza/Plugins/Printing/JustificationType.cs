namespace Dorroza.Plugins.Printing;

/// <summary>
/// How a print job justifies its lines. Declared from its callers: the members they use.
/// </summary>
public enum JustificationType
{
    None,
    Left,
    Center,
    Right
}
