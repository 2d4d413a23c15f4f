/*
 * Applies an upgrade archive on desktop by handing it to a RunnerTask, which swaps the installed
 * files and then requests a restart. User confirmation is never needed: handlers added to the
 * confirmation event are discarded, and ConfirmUpgradeAsync throws.
 */
using Dorroza.Application.Restart;
using Dorroza.Application.Status;
using Dorroza.IO;
using Dorroza.IO.Compression;
using Dorroza.Upgrade;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Application.Desktop.Upgrade;

internal class DesktopUpgradeRunner : IUpgradeRunner
{
    public DesktopUpgradeRunner(
        IZipFile zipFile,
        IApplicationStatusManager applicationStatus,
        IApplicationDirectories applicationDirectories,
        IFileSystem fileSystem,
        IDeviceHostRuntimeProperties hostProperties,
        IServiceProvider serviceProvider
    ) {
        _applicationDirectories = applicationDirectories;
        _applicationStatus = applicationStatus;
        _currentVersion = hostProperties.Version;
        _fileSystem = fileSystem;
        _serviceProvider = serviceProvider;
        _zipFile = zipFile;
    }

    public bool UserConfirmationRequired => false;
    /// <summary>
    /// Adding or removing handlers has no effect, so subscribers are never called.
    /// </summary>
    event Action? IUpgradeRunner.OnUserConfirmationRequired { add => _ = 0; remove => _ = 0; }

    public Task ConfirmUpgradeAsync(CancellationToken cancellationToken)
    {
        throw new NotSupportedException();
    }

    public async Task UpgradeAsync(
        string path,
        CancellationToken cancellationToken
    ) {
        // The restarter is fetched from the service provider on each call instead of being taken
        // in the constructor.
        var applicationRestarter = _serviceProvider.GetRequiredService<IApplicationRestarter>();
        var task = new RunnerTask(
            path,
            _currentVersion,
            _zipFile,
            _applicationDirectories,
            _fileSystem,
            applicationRestarter,
            _applicationStatus
        );

        // Run executes synchronously on the calling thread, so extraction, file replacement and
        // the restart request all happen before this method returns. Any exception from Run
        // surfaces through the returned task.
        task.Run();

        await Task.FromResult(0);
    }

    private readonly IApplicationDirectories _applicationDirectories;
    private readonly IApplicationStatusManager _applicationStatus;
    private readonly Version _currentVersion;
    private readonly IFileSystem _fileSystem;
    private readonly IServiceProvider _serviceProvider;

    private readonly IZipFile _zipFile;
}
