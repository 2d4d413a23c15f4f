namespace Dorroza.Shell.Modals.Settings.Discounts;

/// <summary>
/// The kind of condition a discount qualification sets. Declared from its callers.
/// </summary>
public enum QualificationType
{
}
