/*
 * Downloads a file asynchronously, returning a string result and raising events as the percent
 * progress changes.
 */
namespace Dorroza.Upgrade;

internal interface IFileDownloader {
    byte Percent { get; }

    Task<String> DownloadAsync(CancellationToken cancellationToken);

    event Action PercentChanged;
}
