/*
 * Runs an upgrade from a path; a flag and an event signal when user confirmation is needed, which
 * ConfirmUpgradeAsync supplies.
 */
namespace Dorroza.Upgrade;

public interface IUpgradeRunner {
    bool UserConfirmationRequired { get; }

    Task UpgradeAsync(string path, CancellationToken cancellationToken);

    event Action OnUserConfirmationRequired;

    Task ConfirmUpgradeAsync(CancellationToken cancellationToken);
}
