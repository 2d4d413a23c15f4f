using Dorroza.Application;
using Dorroza.Application.Desktop;
using Dorroza.Platform.Device;
using Dorroza.Shell;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Shell;

public class ApplicationServicesTests
{
    private sealed class NoApplication : IDeviceApplication
    {
        public void Exit() { }
        public Task InitializeAsync() => Task.CompletedTask;
    }

    [Fact]
    public async Task AddApplicationServices_ResolvesEveryRegisteredService()
    {
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["Device:Server"] = "http://127.0.0.1:9/",
            ["Device:Number"] = "1",
            ["Diagnostics:CrashDetection"] = "false"
        }).Build();
        ApplicationContext.Configuration = configuration;

        // As the host does: the desktop platform, the device application, the shell's registration,
        // and Blazor's own services (the JS runtime and navigation) that the host gives the window.
        var builder = WebApplication.CreateBuilder();
        builder.Host.UseDefaultServiceProvider(options => { options.ValidateScopes = true; options.ValidateOnBuild = true; });
        var services = builder.Services;
        services.AddSingleton<IConfiguration>(configuration);
        services.AddDesktopApplication(enableRestart: false);
        services.AddSingleton<IDeviceApplication, NoApplication>();
        services.AddApplicationServices(null, enableAutoUpgrade: false, enableSentryReporting: false);
        services.AddSingleton<IDeviceHostRuntimeProperties, DeviceHostRuntimeProperties>();
        services.AddRazorComponents().AddInteractiveServerComponents();

        // Building validates every registration: each one's constructor graph resolves, and no
        // singleton takes a scoped service.
        await using var app = builder.Build();

        // A circuit's scope, whose navigation the host sets before the window's components resolve.
        using var scope = app.Services.CreateScope();
        ((IHostEnvironmentNavigationManager)scope.ServiceProvider.GetRequiredService<NavigationManager>())
            .Initialize("http://127.0.0.1/", "http://127.0.0.1/");
        var failures = new List<string>();
        foreach (var descriptor in services.Where(d => !d.ServiceType.IsGenericTypeDefinition && d.ServiceType.Assembly == typeof(ServiceCollectionExtensions).Assembly))
        {
            try { scope.ServiceProvider.GetRequiredService(descriptor.ServiceType); }
            catch (Exception e) { failures.Add(descriptor.ServiceType.Name + ": " + e.GetBaseException().Message); }
        }
        Assert.Empty(failures);
    }
}
