using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json;
using Dorroza.Application;
using Dorroza.Communication.Api;
using Dorroza.Communication.Api.Routing;
using Dorroza.Devices;
using Dorroza.Integrations;
using Dorroza.Integrations.Site;
using Dorroza.Settings;
using Integration = Dorroza.Settings.Site.Integration;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Communication;

public class ApiAuthenticationTests
{
    private static readonly Guid SiteId = Guid.NewGuid();

    private static readonly Dorroza.Integrations.Site.Application App = new()
    {
        ApiAccessKey = "key", ApiAccessSecret = "secret", ApiAccessMode = ApiAccessMode.Local, Id = Guid.NewGuid(),
        IsEnabled = true, Name = "Delivery", ServicePermissions = [ServicePermission.GetOrders]
    };

    private sealed class Host : IDeviceHostConfigProperties
    {
        public int Number => 1;
        public Guid Site => SiteId;
    }

    private sealed class DeviceSettingsProvider(int port) : IDeviceSettingsProvider
    {
        public bool IsSettingsLoaded => true;
        public event Action<int>? IPEndpointSettingChanged { add { } remove { } }
        public event Action<int>? SettingsChanged { add { } remove { } }
        public event Action? SettingsLoaded { add { } remove { } }
        public DeviceSettings? GetSettings(int number) => new() { ApiEnabled = true, ApiPort = port };
    }

    private sealed class Applications : IApplicationService
    {
        public event Action ApplicationsChanged { add { } remove { } }
        public event Action Loaded { add { } remove { } }
        public Dorroza.Integrations.Site.Application GetApplication(string accessKey, string accessSecret)
            => accessKey == App.ApiAccessKey && accessSecret == App.ApiAccessSecret ? App : null!;
        public IReadOnlyList<Dorroza.Integrations.Site.Application> GetApplications() => [App];
        public Task InitializeAsync(CancellationToken cancellationToken) => Task.CompletedTask;
        public Task SetApplicationsAsync(Guid[] ids) => Task.CompletedTask;
        public Task TerminateAsync() => Task.CompletedTask;
    }

    /// <summary>
    /// Settings that hold one integration, bound to the application.
    /// </summary>
    public class Settings : DispatchProxy
    {
        protected override object? Invoke(MethodInfo? targetMethod, object?[]? args)
            => targetMethod!.Name == nameof(ISettingsService.GetIntegrationByApplication) && (Guid)args![0]! == App.Id
                ? new Integration()
                : throw new NotSupportedException(targetMethod.Name);
    }

    /// <summary>
    /// A route that needs the permission the application holds.
    /// </summary>
    private sealed class OrdersRoute : IRouteRegistrar
    {
        public void Register(IRouteMapper mapper)
            => mapper.MapPost("orders/query", ServicePermission.GetOrders,
                (application, _, _) => Task.FromResult(new Response(HttpStatusCode.OK, application)));
    }

    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private static async Task<(ServiceProvider Services, IApiCommunication Api)> StartAsync(int port)
    {
        var services = new ServiceCollection()
            .AddLogging()
            .AddSharedServices()
            .AddApiCommunication()
            .AddSingleton<IRouteRegistrar, OrdersRoute>()
            .AddSingleton<IDeviceHostConfigProperties, Host>()
            .AddSingleton<IDeviceSettingsProvider>(new DeviceSettingsProvider(port))
            .AddSingleton<IApplicationService, Applications>()
            .AddSingleton(DispatchProxy.Create<ISettingsService, Settings>())
            .BuildServiceProvider();
        var api = services.GetRequiredService<IApiCommunication>();
        var listening = new TaskCompletionSource<ListeningStatus>(TaskCreationOptions.RunContinuationsAsynchronously);
        api.ListeningStatusChanged += status => listening.TrySetResult(status);
        api.Initialize();
        Assert.NotEqual(ListeningStatus.None, await listening.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        return (services, api);
    }

    [Fact]
    public async Task ATokenIssuedForTheApplication_OpensItsRoutes_WhileAnUnknownTokenOrWrongSiteIsRefused()
    {
        var port = FreePort();
        var (services, api) = await StartAsync(port);
        try
        {
            using var client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}/") };

            var wrongSite = await client.PostAsJsonAsync("authentication", new { accessKey = "key", accessSecret = "secret", site = Guid.NewGuid() });
            var signIn = await client.PostAsJsonAsync("authentication", new { accessKey = "key", accessSecret = "secret", site = SiteId });
            var token = (await signIn.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("authToken").GetString();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            var allowed = await client.PostAsync("orders/query", null);
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", "not-a-token");
            var refused = await client.PostAsync("orders/query", null);

            Assert.Equal(HttpStatusCode.Unauthorized, wrongSite.StatusCode);
            Assert.Equal(HttpStatusCode.OK, signIn.StatusCode);
            Assert.Equal(HttpStatusCode.OK, allowed.StatusCode);
            Assert.Equal(App.Id, await allowed.Content.ReadFromJsonAsync<Guid>());
            Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);
        }
        finally
        {
            api.Terminate();
            await services.DisposeAsync();
        }
    }

    [Fact]
    public async Task APostWithoutABody_IsRefusedByTheListener_AndListeningGoesOn()
    {
        var port = FreePort();
        var (services, api) = await StartAsync(port);
        try
        {
            using (var tcp = new TcpClient())
            {
                await tcp.ConnectAsync(IPAddress.Loopback, port);
                var stream = tcp.GetStream();
                await stream.WriteAsync("POST /orders/query HTTP/1.1\r\nHost: 127.0.0.1\r\n\r\n"u8.ToArray());
                using var reader = new StreamReader(stream);
                Assert.Contains("411", await reader.ReadLineAsync());
            }
            using var client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}/") };

            var signIn = await client.PostAsJsonAsync("authentication", new { accessKey = "key", accessSecret = "secret", site = SiteId });

            Assert.Equal(HttpStatusCode.OK, signIn.StatusCode);
        }
        finally
        {
            api.Terminate();
            await services.DisposeAsync();
        }
    }
}
