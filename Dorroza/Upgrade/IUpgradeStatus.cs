namespace Dorroza.Upgrade;

/// <summary>
/// The state of this device's upgrade.
/// </summary>
public interface IUpgradeStatus
{
    UpgradeStatus Status { get; }
}
