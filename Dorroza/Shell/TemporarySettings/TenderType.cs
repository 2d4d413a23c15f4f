namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// The kind of a tender. Declared from its callers: the members they use.
/// </summary>
public enum TenderType
{
    Cash
}
