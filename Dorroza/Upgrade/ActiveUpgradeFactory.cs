/*
 * Builds a fresh ActiveUpgrade for each offered upgrade, with its own FileDownloader pointed at
 * that upgrade's URL and version. The reset targets, runner, backgrounder factory and logger are
 * shared across every upgrade it creates.
 */
namespace Dorroza.Upgrade;

internal class ActiveUpgradeFactory : IActiveUpgradeFactory
{
	private readonly IBackgrounderFactory _backgrounderFactory;
	private readonly IEnumerable<IUpgradeDataResetTarget> _dataResetTargets;
	private readonly IApplicationDirectories _directories;
	private readonly IFileStreamFactory _fileStreamFactory;
	private readonly IFileSystem _fileSystem;
	private readonly ILogger _logger;
	private readonly IServerConnectionFactory _serverConnectionFactory;
	private readonly ITaskStatics _taskStatics;
	private readonly IUpgradeRunner? _upgradeRunner;

	public ActiveUpgradeFactory(IApplicationDirectories directories, IFileSystem fileSystem, IFileStreamFactory fileStreamFactory, IServerConnectionFactory serverConnectionFactory, IBackgrounderFactory backgrounderFactory, ITaskStatics taskStatics,
		IEnumerable<IUpgradeDataResetTarget> dataResetTargets, ILogger<IUpgradeService> logger, IServiceProvider serviceProvider)
	{
		_backgrounderFactory = backgrounderFactory;
		_dataResetTargets = dataResetTargets;
		_directories = directories;
		_fileStreamFactory = fileStreamFactory;
		_fileSystem = fileSystem;
		_logger = logger;
		_serverConnectionFactory = serverConnectionFactory;
		_taskStatics = taskStatics;
		// The runner is optional: GetService returns null when none is registered, and
		// ActiveUpgrade then skips the run step.
		_upgradeRunner = serviceProvider.GetService<IUpgradeRunner>();
	}

	public IActiveUpgradeInternal Create(UpgradeInfo upgradeInfo)
	{
		// A new downloader per call keeps the progress and file name separate for each upgrade.
		var fileDownloader = new FileDownloader(upgradeInfo.Url, upgradeInfo.Version, _serverConnectionFactory, _directories, _fileSystem, _fileStreamFactory, _taskStatics, _logger);
		return new ActiveUpgrade(upgradeInfo.Version, upgradeInfo.DataResetTime, _dataResetTargets, fileDownloader, _upgradeRunner, _backgrounderFactory, _logger);
	}
}
