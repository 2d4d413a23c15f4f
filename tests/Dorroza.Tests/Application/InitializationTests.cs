using Dorroza.Application;
using Dorroza.Application.Desktop;
using Dorroza.Application.Initialization;
using Dorroza.Application.Initialization.Progress;
using Dorroza.Application.Status;
using Dorroza.Platform.Device;
using Dorroza.Shell;
using Dorroza.Tests.Persistence;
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
}
