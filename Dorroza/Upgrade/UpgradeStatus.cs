namespace Dorroza.Upgrade;

/// <summary>
/// Where this device's upgrade stands.
/// </summary>
public enum UpgradeStatus
{
    None,
    Downloading,
    Complete,
    Running,
}
