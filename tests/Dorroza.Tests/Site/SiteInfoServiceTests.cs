using System.Collections.Concurrent;
using Dorroza.Application;
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Communication.Server;
using Dorroza.Data;
using Dorroza.Device.Services;
using Dorroza.Device.Services.Refresh;
using Dorroza.Devices;
using Dorroza.Devices.Synchronization;
using Dorroza.Integrations;
using Dorroza.Persistence.System;
using Dorroza.SiteInfo;
using Dorroza.Tests.Persistence;
using Dorroza.Tests.State;
using Dorroza.Threading;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Dorroza.Tests.Site;

/// <summary>
/// The site info service as AddDeviceServices joins it, on a device that starts without stored
/// site info and gets it from the server once authorized.
/// </summary>
public class SiteInfoServiceTests
{
    [Fact]
    public async Task SiteInfoFetchedOnceAuthorized_IsStoredAndAnnounced()
    {
        using var directories = new TempDirectories();
        var server = Fake.Of<IServerCommunication>();
        await using var services = CreateServices(directories, server);
        var siteInfo = services.GetRequiredService<ISiteInfoServiceInternal>();
        var changed = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        siteInfo.SiteInfoChanged += () => changed.TrySetResult();

        await siteInfo.InitializeAsync(CancellationToken.None);
        Fake.Raise(server, "AuthenticationStatusChanged", AuthenticationStatus.Authorized);
        await changed.Task.WaitAsync(TimeSpan.FromSeconds(10));

        Assert.Equal("Main Street", siteInfo.GetSiteInfo()!.SiteName);
        var stored = await services.GetRequiredService<ISystemRepository>().GetSiteInfoAsync(CancellationToken.None);
        Assert.Equal("Europe/Madrid", stored!.TimeZone);
        await services.GetRequiredService<ISystemRepository>().TerminateAsync();
    }

    [Fact]
    public async Task ADeviceChange_PendingWhileTheLeaderRefreshesForAnotherCause_IsSynchronizedOnItsOwnRefresh()
    {
        var synchronized = 0;
        await using var services = new ServiceCollection()
            .AddLogging()
            .AddDeviceServices()
            .AddSingleton(Fake.Of<INotificationService>())
            .AddSingleton(Fake.Of<IRegistrationSynchronizer>(("SynchronizeAsync", (Dictionary<int, DeviceRegistration> _, CancellationToken _) => Task.FromResult(new List<int>()))))
            .AddSingleton(Fake.Of<IDeviceSynchronizer>(("SynchronizeAsync", (ConcurrentDictionary<int, Dorroza.Persistence.System.Device> _, CancellationToken _) =>
            {
                synchronized++;
                return Task.FromResult(new List<DeviceChange>());
            })))
            .BuildServiceProvider();
        var synchronizer = services.GetRequiredService<IDeviceDataSynchronizer>();
        await synchronizer.InitializeAsync(1, new() { [1] = new() { Number = 1 } }, [], CancellationToken.None);
        await synchronizer.ProcessAsync(new RefreshContext(RefreshTriggers.Initial, true, true, 1, false), CancellationToken.None);

        // The change's own refresh comes after one for a leader change notice.
        synchronizer.OnDevicesChanged();
        await synchronizer.ProcessAsync(new RefreshContext(RefreshTriggers.LeaderChanged, true, true, 1, false), CancellationToken.None);
        await synchronizer.ProcessAsync(new RefreshContext(RefreshTriggers.Target, true, true, 1, false), CancellationToken.None);

        Assert.Equal(2, synchronized);
    }

    /// <summary>
    /// A device with no stored site info whose site, or leader, has it named "Main Street".
    /// </summary>
    private static ServiceProvider CreateServices(TempDirectories directories, IServerCommunication? server = null) => new ServiceCollection()
        .AddLogging()
        .AddSharedServices()
        .AddSystemPersistence()
        .AddDeviceServices()
        .AddSingleton<IApplicationDirectories>(directories)
        .AddSingleton<IDeviceHostConfigProperties>(new HostDevice())
        .AddSingleton(server ?? Fake.Of<IServerCommunication>())
        .AddSingleton(Fake.Of<INotificationService>())
        .AddSingleton(Fake.Of<IRemoteSiteInfoProvider>(("GetSiteInfoAsync", (RefreshContext _, CancellationToken _) =>
            Task.FromResult(new Dorroza.Site.SiteInfo
            {
                BrandId = Guid.NewGuid(),
                BrandName = "Dorroza",
                SiteGuestFacingName = "Main Street",
                SiteName = "Main Street",
                TimeZone = "Europe/Madrid"
            }))))
        .BuildServiceProvider();

    [Fact]
    public async Task TheLeader_ConnectedWhenTheRefreshMonitorStarts_RefreshesSiteInfoOnItsFirstCycle()
    {
        using var directories = new TempDirectories();
        await using var services = CreateServices(directories);
        var siteInfo = services.GetRequiredService<ISiteInfoServiceInternal>();
        var changed = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        siteInfo.SiteInfoChanged += () => changed.TrySetResult();
        await siteInfo.InitializeAsync(CancellationToken.None);
        // Reading the leader state takes a moment, as the loop's thread may already be running.
        var leader = Fake.Of<ILeaderService>(("get_IsLeader", () => { Thread.Sleep(500); return (bool?)true; }), ("get_LeaderDevice", () => (int?)1));
        var monitor = new RefreshMonitor([ActivatorUtilities.CreateInstance<SiteInfoRefreshTarget>(services)], leader,
            Fake.Of<IServerConnectionStatus>(("get_IsConnected", () => true)), new NoUpgrade(), new HostDevice(),
            services.GetRequiredService<IBackgrounderFactory>(), services.GetRequiredService<ILogger<RefreshMonitor>>());

        monitor.Start();
        try
        {
            await changed.Task.WaitAsync(TimeSpan.FromSeconds(10));
        }
        finally
        {
            monitor.Stop();
        }

        Assert.Equal("Main Street", siteInfo.GetSiteInfo()!.SiteName);
        await services.GetRequiredService<ISystemRepository>().TerminateAsync();
    }

    [Fact]
    public async Task AFollower_WokenByItsLeadersSiteInfoChangeNotice_RefreshesSiteInfo()
    {
        using var directories = new TempDirectories();
        await using var services = CreateServices(directories);
        var siteInfo = services.GetRequiredService<ISiteInfoServiceInternal>();
        await siteInfo.InitializeAsync(CancellationToken.None);
        var target = ActivatorUtilities.CreateInstance<SiteInfoRefreshTarget>(services);
        target.Initialize(Fake.Of<IRefreshHost>());

        Assert.True(await target.ProcessAsync(new RefreshContext(RefreshTriggers.Target, true, false, 2, false), CancellationToken.None));

        Assert.Equal("Main Street", siteInfo.GetSiteInfo()?.SiteName);
        await services.GetRequiredService<ISystemRepository>().TerminateAsync();
    }

    [Fact]
    public async Task SiteInfoLoadedWhileTheRefreshTargetStarts_IsStillRefreshed()
    {
        var refreshed = 0;
        ISiteInfoServiceInternal siteInfo = null!;
        // The load completes as the target reads that it has not.
        siteInfo = Fake.Of<ISiteInfoServiceInternal>(
            ("get_IsLoaded", () => { Fake.Raise(siteInfo, "Loaded"); return false; }),
            ("RefreshSiteInfoAsync", (RefreshContext _, CancellationToken _) => { refreshed++; return Task.FromResult(true); }));
        var target = new SiteInfoRefreshTarget(siteInfo, Fake.Of<IServerCommunication>(), Fake.Of<INotificationService>(),
            NullLogger<SiteInfoService>.Instance);
        target.Initialize(Fake.Of<IRefreshHost>());

        Assert.True(await target.ProcessAsync(new RefreshContext(RefreshTriggers.Initial, true, true, 1, false), CancellationToken.None));

        Assert.Equal(1, refreshed);
    }

    [Fact]
    public async Task ApplicationsLoadedWhileTheirRefreshTargetStarts_AreStillRefreshed()
    {
        var refreshed = 0;
        IApplicationServiceInternal applications = null!;
        // The load completes as the target reads that it has not.
        applications = Fake.Of<IApplicationServiceInternal>(
            ("get_IsLoaded", () => { Fake.Raise(applications, "Loaded"); return false; }),
            ("RefreshApplicationsAsync", (RefreshContext _, CancellationToken _) => { refreshed++; return Task.FromResult(true); }));
        var target = new ApplicationsRefreshTarget(applications, Fake.Of<IServerCommunication>(), Fake.Of<INotificationService>(),
            new UpgradeDataResetState(), NullLogger<ApplicationService>.Instance);
        target.Initialize(Fake.Of<IRefreshHost>());

        Assert.True(await target.ProcessAsync(new RefreshContext(RefreshTriggers.Initial, true, true, 1, false), CancellationToken.None));

        Assert.Equal(1, refreshed);
    }
}
