/*
 * Reports the active upgrade and whether an upgrade is required, with events, and Initialize and
 * Terminate bracketing its lifetime.
 */
namespace Dorroza.Upgrade;

public interface IUpgradeService : IUpgradeStatus {
    IActiveUpgrade? ActiveUpgrade { get; }
    bool IsUpgradeRequired { get; }

    event Action? UpgradeRequired;
    event Action UpgradeStarting;

    void Initialize();
    void Terminate();
}
