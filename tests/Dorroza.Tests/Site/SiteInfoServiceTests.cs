using Dorroza.Application;
using Dorroza.Communication.Peer.Notifications;
using Dorroza.Communication.Server;
using Dorroza.Data;
using Dorroza.Device.Services;
using Dorroza.Persistence.System;
using Dorroza.SiteInfo;
using Dorroza.Tests.Persistence;
using Dorroza.Tests.State;
using Microsoft.Extensions.DependencyInjection;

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
        var host = new HostDevice();
        await using var services = new ServiceCollection()
            .AddLogging()
            .AddSharedServices()
            .AddSystemPersistence()
            .AddDeviceServices()
            .AddSingleton<IApplicationDirectories>(directories)
            .AddSingleton<IDeviceHostConfigProperties>(host)
            .AddSingleton(server)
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
}
