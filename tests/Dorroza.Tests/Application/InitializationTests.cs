using Dorroza.Application;
using Dorroza.Application.Desktop;
using Dorroza.Application.Initialization;
using Dorroza.Application.Initialization.Progress;
using Dorroza.Application.Status;
using Dorroza.Communication.Peer;
using Dorroza.Communication.Peer.Discovery;
using Dorroza.Communication.Peer.Hosting;
using Dorroza.Communication.Peer.Peering;
using Dorroza.Platform.Device;
using Dorroza.Prediction;
using Dorroza.Shell;
using Dorroza.State.Services;
using Dorroza.State.Services.Synchronization;
using Dorroza.Tests.Persistence;
using Dorroza.Tests.Site;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Application;

public class InitializationTests
{
    [Fact]
    public async Task Initialization_OfADeviceWithoutSite_ReportsItWaitsAndEndsFalseWhenCanceled()
    {
        using var directories = new TempDirectories();
        ApplicationContext.Configuration = new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string?> { ["Device:Server"] = "http://127.0.0.1:9/" })
            .Build();
        // Registered as the host registers them (stubs/Host, the Windows Program).
        await using var services = new ServiceCollection()
            .AddDesktopApplication(enableRestart: false)
            .AddApplicationServices(null, enableAutoUpgrade: false, enableSentryReporting: false)
            .AddSingleton<IApplicationDirectories>(directories)
            .AddSingleton<IDeviceHostRuntimeProperties, DeviceHostRuntimeProperties>()
            .BuildServiceProvider();
        var errors = services.GetRequiredService<IApplicationErrorService>();
        var reported = new TaskCompletionSource<ErrorType?>(TaskCreationOptions.RunContinuationsAsynchronously);
        errors.ErrorChanged += (_, type) => reported.TrySetResult(type);
        var statuses = new List<InitializationStatus>();
        services.GetRequiredService<IInitializationStatusService>().StatusChanged += status => { lock (statuses) statuses.Add(status); };
        var initialization = services.GetRequiredService<IInitializationService>();

        var running = initialization.InitializeServicesAsync();

        Assert.Equal(ErrorType.DeviceNotConfigured, await reported.Task.WaitAsync(TimeSpan.FromSeconds(20)));
        Assert.StartsWith("Configure this app", errors.Error);
        Assert.True(initialization.IsInitializing);
        initialization.CancelInitialization();
        Assert.False(await running.WaitAsync(TimeSpan.FromSeconds(20)));
        Assert.False(initialization.IsInitializing);
        lock (statuses) Assert.DoesNotContain(statuses, i => i.IsComplete);
        await initialization.TerminateServicesAsync();
    }

    [Fact]
    public async Task AFollowerWhoseLeaderHasNoOffsetYet_WaitsForTheStateWithoutError_AndGoesOnWhenItIsSynchronized()
    {
        using var directories = new TempDirectories();
        using var site = await SiteStandIn.StartAsync();
        var synchronization = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        ISynchronizationService sync = null!;
        IStateInitializer state = null!;
        sync = Fake.Of<ISynchronizationService>(("StartAsync", (CancellationToken _) =>
        {
            // As the leader's offset task reports while the leader has none: a general error.
            state.StatusChanged += status =>
            {
                if (status == StateInitializationStatus.SynchronizationGeneralFailure) synchronization.TrySetResult();
            };
            Fake.Raise(sync, "StatusChanged", SynchronizationStatus.GeneralError);
            return Task.CompletedTask;
        }));
        await using var device = await StartingDevice.CreateAsync(directories, site, services => services.AddSingleton(sync));
        state = device.Services.GetRequiredService<IStateInitializer>();

        var running = device.Initialization.InitializeServicesAsync();
        await synchronization.Task.WaitAsync(TimeSpan.FromSeconds(30));
        Fake.Raise(sync, "StatusChanged", SynchronizationStatus.Success);

        await device.FinalServices.Task.WaitAsync(TimeSpan.FromSeconds(20));
        lock (device.Errors) Assert.DoesNotContain(ErrorType.State, device.Errors);
        device.Initialization.CancelInitialization();
        Assert.False(await running.WaitAsync(TimeSpan.FromSeconds(20)));
    }

    [Fact]
    public async Task SettingsThatFailValidation_AreShownAsAnError_AndStartupGoesOnToThePeersThatACorrectionNeeds()
    {
        using var directories = new TempDirectories();
        using var site = await SiteStandIn.StartAsync();
        await site.Client.PutAsync("backoffice/settings/System", new StringContent("""[{ "number": 1, "defaultWorkflow": 7 }]""", null, "application/json"));
        var peers = new TaskCompletionSource<string?>(TaskCreationOptions.RunContinuationsAsynchronously);
        IApplicationErrorService errors = null!;
        await using var device = await StartingDevice.CreateAsync(directories, site, services =>
            services.AddSingleton(Fake.Of<IPeerCommunication>(("Initialize", () => peers.TrySetResult(errors.Error)))));
        errors = device.Services.GetRequiredService<IApplicationErrorService>();

        var running = device.Initialization.InitializeServicesAsync();

        Assert.Equal("Default workflow not found.", await peers.Task.WaitAsync(TimeSpan.FromSeconds(30)));
        device.Initialization.CancelInitialization();
        Assert.False(await running.WaitAsync(TimeSpan.FromSeconds(20)));
    }

    /// <summary>
    /// A device activated at the site stand-in, registered as the host registers it, whose start
    /// reaches every phase: its peers come up without sockets on the fixed ports, its device host
    /// is valid, and the final phase waits in prediction until the test cancels.
    /// </summary>
    private sealed class StartingDevice : IAsyncDisposable
    {
        public ServiceProvider Services { get; private set; } = null!;
        public IInitializationService Initialization => Services.GetRequiredService<IInitializationService>();
        public List<ErrorType> Errors { get; } = [];
        public TaskCompletionSource FinalServices { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);

        public static async Task<StartingDevice> CreateAsync(TempDirectories directories, SiteStandIn site, Action<IServiceCollection> standIns)
        {
            await site.Client.PutAsync("backoffice/settings/DayPart", new StringContent("""[{ "number": 1, "name": "All day", "days": 127 }]""", null, "application/json"));
            var host = await ActivatedDevice.ActivateAsync(directories, site);
            ApplicationContext.Configuration = new ConfigurationBuilder()
                .AddInMemoryCollection(new Dictionary<string, string?>
                {
                    ["Device:Server"] = site.Url, ["Device:Site"] = host.Site.ToString(), ["Device:Number"] = host.Number.ToString()
                })
                .Build();
            var device = new StartingDevice();
            var peerService = Fake.Of<IPeerService>();
            var services = new ServiceCollection()
                .AddDesktopApplication(enableRestart: false)
                .AddApplicationServices(null, enableAutoUpgrade: false, enableSentryReporting: false)
                .AddSingleton<IApplicationDirectories>(directories)
                .AddSingleton<IDeviceHostRuntimeProperties, DeviceHostRuntimeProperties>()
                .AddSingleton(peerService)
                .AddSingleton(Fake.Of<IPeerCommunication>(("Initialize", () =>
                {
                    Fake.Raise(peerService, "DiscoveryStatusChanged", DiscoveryStatus.Running);
                    Fake.Raise(peerService, "HostingStatusChanged", HostingStatus.Running);
                })))
                .AddSingleton(Fake.Of<IDeviceHostMonitor>(("get_Status", () => DeviceHostStatus.Valid)))
                .AddSingleton(Fake.Of<IPredictionService>(("InitializeAsync", (CancellationToken token) =>
                {
                    device.FinalServices.TrySetResult();
                    return Task.Delay(-1, token);
                })));
            standIns(services);
            device.Services = services.BuildServiceProvider();
            device.Services.GetRequiredService<IApplicationErrorService>().ErrorChanged += (_, type) =>
            {
                lock (device.Errors) if (type is not null) device.Errors.Add(type.Value);
            };
            return device;
        }

        public async ValueTask DisposeAsync()
        {
            await Initialization.TerminateServicesAsync();
            await Services.DisposeAsync();
        }
    }
}
