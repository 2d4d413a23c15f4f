/*
 * Resets a target's state against a cutoff time, with cancellation support.
 */
namespace Dorroza.Upgrade;

public interface IUpgradeDataResetTarget {
    Task ResetAsync(
        DateTimeOffset resetBefore,
        CancellationToken cancellationToken);
}
