using System.IO.Compression;
using Dorroza.Application;
using Dorroza.Application.Desktop;
using Dorroza.Application.Status;
using Dorroza.Platform.Device;
using Dorroza.Upgrade;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Application;

public class DesktopUpgradeRunnerTests : IDisposable
{
    private readonly string _root = Directory.CreateTempSubdirectory().FullName;

    public void Dispose() => Directory.Delete(_root, true);

    [Fact]
    public async Task Upgrade_ReplacesApplicationFilesKeepsSettingsAndBacksUp()
    {
        File.WriteAllText(Path.Combine(_root, "app.dll"), "old");
        File.WriteAllText(Path.Combine(_root, "appsettings.json"), "mine");
        var package = Directory.CreateDirectory(Path.Combine(_root, "package")).FullName;
        File.WriteAllText(Path.Combine(package, "app.dll"), "new");
        File.WriteAllText(Path.Combine(package, "appsettings.json"), "theirs");
        Directory.CreateDirectory(Path.Combine(package, "wwwroot"));
        File.WriteAllText(Path.Combine(package, "wwwroot", "index.html"), "page");
        var archive = Path.Combine(Directory.CreateDirectory(Path.Combine(_root, "upgrade")).FullName, "2.0.0.zip");
        ZipFile.CreateFromDirectory(package, archive);

        using var provider = new ServiceCollection()
            .AddLogging()
            .AddSharedServices()
            .AddDesktopApplication(enableRestart: false)
            .AddSingleton<IApplicationDirectories>(new Directories(_root))
            .AddSingleton<IApplicationStatusManager, ApplicationStatusManager>()
            .AddSingleton<IDeviceHostRuntimeProperties, DeviceHostRuntimeProperties>()
            .AddSingleton<IDeviceApplication, NoApplication>()
            .BuildServiceProvider();

        await provider.GetRequiredService<IUpgradeRunner>().UpgradeAsync(archive, CancellationToken.None);

        Assert.Equal("new", File.ReadAllText(Path.Combine(_root, "app.dll")));
        Assert.Equal("mine", File.ReadAllText(Path.Combine(_root, "appsettings.json")));
        Assert.Equal("page", File.ReadAllText(Path.Combine(_root, "wwwroot", "index.html")));
        var backup = Path.Combine(_root, "upgrade", typeof(IDeviceApplication).Assembly.GetName().Version!.ToString());
        Assert.Equal("old", File.ReadAllText(Path.Combine(backup, "app.dll")));
        Assert.False(Directory.Exists(Path.Combine(_root, "upgrade", "2.0.0")));
        Assert.Equal(ApplicationStatus.ApplicationUpdating, provider.GetRequiredService<IApplicationStatusManager>().CurrentStatus);
    }

    private class Directories(string root) : IApplicationDirectories
    {
        public string GetCacheDirectory() => Path.Combine(root, "cache");
        public string GetDatabase() => Path.Combine(root, "data");
        public string GetLog() => Path.Combine(root, "logs");
        public string GetRoot() => root;
        public string GetUpgrade() => Path.Combine(root, "upgrade");
    }

    private class NoApplication : IDeviceApplication
    {
        public void Exit() { }
        public Task InitializeAsync() => Task.CompletedTask;
    }
}
