/*
 * Exposes a running upgrade's target version and its download progress, with a change event.
 */
namespace Dorroza.Upgrade;

public interface IActiveUpgrade {
    byte DownloadPercent { get; }
    Version Version { get; }

    event Action DownloadPercentChanged;
}
