namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// The kind of a modifier code. Declared from its callers: the members they use.
/// </summary>
public enum ModifierCodeType
{
    No,
    Normal
}
