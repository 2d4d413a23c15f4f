using System.Text.Json.Nodes;
using Dorroza.Application;
using Dorroza.Application.Desktop;
using Dorroza.Application.Status;
using Dorroza.Communication.Peer;
using Dorroza.Communication.Server;
using Dorroza.Communication.Server.Activation;
using Dorroza.Device.Services;
using Dorroza.Persistence.System;
using Dorroza.Platform.Device;
using Dorroza.Settings;
using Dorroza.Tests.Persistence;
using Dorroza.Tests.Site;
using Dorroza.Upgrade;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Application;

/// <summary>
/// A device activated at the site stand-in, and the device services the program registers for it.
/// </summary>
internal static class ActivatedDevice
{
    internal sealed record HostConfig(Guid Site, int Number) : IDeviceHostConfigProperties;

    private sealed class NoApplication : IDeviceApplication
    {
        public void Exit() { }
        public Task InitializeAsync() => Task.CompletedTask;
    }

    /// <summary>
    /// The registrations of AddCommonServices and AddDesktopApplication that the device, upgrade
    /// and diagnostic services rest on.
    /// </summary>
    public static IServiceCollection CreateServices(TempDirectories directories, string url) => new ServiceCollection()
        .AddLogging()
        .AddSharedServices()
        .AddSystemPersistence()
        .AddServerCommunication()
        .AddServerConnection(url, autoConnect: false)
        .AddPeerCommunication()
        .AddSettingsServices()
        .AddDeviceServices()
        .AddUpgradeServices()
        .AddDesktopApplication(enableRestart: false)
        .AddSingleton<IApplicationStatusManager, ApplicationStatusManager>()
        .AddSingleton<IDeviceApplication, NoApplication>()
        .AddSingleton<IApplicationDirectories>(directories)
        .AddSingleton<IDeviceHostRuntimeProperties, DeviceHostRuntimeProperties>()
        .AddSingleton<IDeviceHost, DeviceHost>()
        .AddSingleton(new PeerCommunicationSettings());

    /// <summary>
    /// Activates device 4 at the site, as a person redeeming the code in the back office does.
    /// </summary>
    public static async Task<HostConfig> ActivateAsync(TempDirectories directories, SiteStandIn site)
    {
        var settingsFile = Path.Combine(directories.GetRoot(), "appsettings.json");
        await File.WriteAllTextAsync(settingsFile, $"{{\"Device\":{{\"Server\":\"{site.Url}\"}}}}");
        await using (var services = new ServiceCollection().AddLogging().AddSharedServices().AddSystemPersistence()
            .AddServerCommunication().AddServerConnection(site.Url, autoConnect: false).AddSettingsServices()
            .AddSingleton<IApplicationDirectories>(directories)
            .AddSingleton<IDeviceHostRuntimeProperties, DeviceHostRuntimeProperties>().BuildServiceProvider())
        {
            var repository = services.GetRequiredService<ISystemRepository>();
            await repository.InitializeAsync(CancellationToken.None);
            var activation = services.GetRequiredService<IActivationService>();
            var activated = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            activation.ActivationProgressChanged += progress =>
            {
                if (progress == ActivationProgress.Activated) activated.TrySetResult();
            };
            var code = (await activation.CreateActivationAsync())!.Code;
            (await site.Client.PostAsync($"backoffice/activations/{code}?device=4", null)).EnsureSuccessStatusCode();
            await activated.Task.WaitAsync(TimeSpan.FromSeconds(20));
            await repository.TerminateAsync();
        }

        var device = JsonNode.Parse(await File.ReadAllTextAsync(settingsFile))!["Device"]!;
        return new HostConfig(Guid.Parse((string)device["Site"]!), (int)device["Number"]!);
    }
}
