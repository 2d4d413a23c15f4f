namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// The kind of tender a payment identifies, as the validation helper compares it with a tender's type. Declared from its callers: the members they use.
/// </summary>
public enum IdentityType
{
    Cash
}
