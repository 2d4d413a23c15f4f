using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using Dorroza.Application;
using Dorroza.Communication.Peer.Leadership;
using Dorroza.Communication.Server;
using Dorroza.Communication.Server.Authentication;
using Dorroza.Integrations;
using Dorroza.Persistence.System;
using Dorroza.Settings;
using Dorroza.SiteInfo;
using Dorroza.Tests.Persistence;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Settings;

/// <summary>
/// The site's settings service on loopback: each requested type is answered with the records kept
/// here for it, in the layout the device's SettingResultConverter reads.
/// </summary>
internal sealed class SiteSettings : IDisposable
{
    private readonly HttpListener _listener = new();
    private int _requests;

    public SiteSettings()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
        listener.Stop();
        _listener.Prefixes.Add(Url);
        _listener.Start();
        _ = ServeAsync();
    }

    /// <summary>
    /// The types of the last request, each with the time since which it asked (null for all).
    /// </summary>
    public Dictionary<string, DateTimeOffset?> Asked { get; private set; } = [];
    public Dictionary<string, JsonArray> Records { get; } = [];
    public int Requests => _requests;
    public string Url { get; }

    public void Dispose() => _listener.Close();

    private async Task ServeAsync()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }

            Interlocked.Increment(ref _requests);
            var request = JsonNode.Parse(context.Request.InputStream)!;
            var types = new JsonArray();
            Asked = request["types"]!.AsArray().ToDictionary(i => (string)i!["type"]!, i => (DateTimeOffset?)i!["updatedSince"]);
            foreach (var type in request["types"]!.AsArray())
            {
                var name = (string)type!["type"]!;
                types.Add(new JsonObject
                {
                    ["Type"] = name,
                    ["Success"] = true,
                    ["LastUpdated"] = DateTimeOffset.UtcNow,
                    ["Records"] = Records.GetValueOrDefault(name)?.DeepClone() ?? new JsonArray()
                });
            }

            var body = Encoding.UTF8.GetBytes(new JsonObject { ["types"] = types }.ToJsonString());
            context.Response.ContentType = "application/json";
            await context.Response.OutputStream.WriteAsync(body);
            context.Response.Close();
        }
    }
}

/// <summary>
/// The settings services as the program registers them, against the loopback site. What other
/// parts give (leadership, sign-in to the site, applications, site information) is fixed here.
/// </summary>
internal static class SettingsServices
{
    public static ServiceProvider Create(TempDirectories directories, SiteSettings site, SiteInformation? siteInfo = null,
        Action<IServiceCollection>? configure = null)
    {
        var services = new ServiceCollection()
            .AddLogging()
            .AddSharedServices()
            .AddSystemPersistence()
            .AddServerCommunication()
            .AddServerConnection(site.Url, autoConnect: false)
            .AddSettingsServices()
            .AddSingleton<IApplicationDirectories>(directories)
            .AddSingleton<IDeviceHostConfigProperties>(new Host())
            .AddSingleton<ILeaderService, NoLeader>()
            .AddSingleton<IAuthenticationService, SignedIn>()
            .AddSingleton<IApplicationService, Applications>()
            .AddSingleton<ISiteInfoService>(new Site(siteInfo ?? new SiteInformation()));
        configure?.Invoke(services);
        return services.BuildServiceProvider();
    }

    /// <summary>
    /// Initializes and loads the settings as the program does at its start.
    /// </summary>
    public static async Task<ISettingsServiceInternal> StartAsync(ServiceProvider services)
    {
        var settings = services.GetRequiredService<ISettingsServiceInternal>();
        await settings.InitializeAsync(CancellationToken.None);
        await settings.LoadSettingsAsync(CancellationToken.None);
        return settings;
    }

    /// <summary>
    /// Releases the settings database so that the next start (or the clean-up) can open it.
    /// </summary>
    public static async Task StopAsync(ServiceProvider services)
    {
        await services.GetRequiredService<Dorroza.Settings.Persistence.ISettingsRepository>().TerminateAsync();
        await services.DisposeAsync();
    }

    private sealed class Host : IDeviceHostConfigProperties
    {
        public int Number => 1;
        public Guid Site { get; } = Guid.NewGuid();
    }

    private sealed class NoLeader : ILeaderService
    {
        public bool? IsLeader => null;
        public int? LeaderDevice => null;
        public LeaderInfo? LeaderInfo => null;
        public event Action<bool?>? IsLeaderChanged { add { } remove { } }
        public event Action<int?>? LeaderChanged { add { } remove { } }
        public Task WaitForLeaderAsync(CancellationToken cancellationToken) => Task.CompletedTask;
    }

    private sealed class SignedIn : IAuthenticationService
    {
        public AuthenticationStatus Status => default;
        public DateTimeOffset? LastAuthenticated => null;
        public event Action<AuthenticationStatus>? StatusChanged { add { } remove { } }
        public void Start() { }
        public void Stop() { }
        public Task<string?> AuthorizeAsync(CancellationToken cancellationToken) => Task.FromResult<string?>("token");
        public Task ClearAuthorizationAsync(CancellationToken cancellationToken) => Task.CompletedTask;
        public Task EvaluateRegistrationAsync(DeviceRegistration deviceRegistration) => Task.CompletedTask;
        public void Dispose() { }
    }

    private sealed class Applications : IApplicationService
    {
        public event Action? ApplicationsChanged { add { } remove { } }
        public event Action? Loaded { add { } remove { } }
        public Integrations.Site.Application GetApplication(string accessKey, string accessSecret) => null!;
        public IReadOnlyList<Integrations.Site.Application> GetApplications() => [];
        public Task InitializeAsync(CancellationToken cancellationToken) => Task.CompletedTask;
        public Task SetApplicationsAsync(Guid[] ids) => Task.CompletedTask;
        public Task TerminateAsync() => Task.CompletedTask;
    }

    private sealed class Site(SiteInformation info) : ISiteInfoService
    {
        public event Action? SiteInfoChanged { add { } remove { } }
        public SiteInformation GetSiteInfo() => info;
        public Task InitializeAsync(CancellationToken cancellationToken) => Task.CompletedTask;
    }
}
