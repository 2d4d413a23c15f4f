namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// The kind of a surcharge. Declared from its callers: the members they use.
/// </summary>
public enum SurchargeType
{
    ServiceCharge
}
