using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using Dorroza.Application;
using Dorroza.Communication.Server;
using Dorroza.Communication.Server.Activation;
using Dorroza.Persistence.System;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Communication;

public class ActivationTests : IDisposable
{
    private readonly string _root = Directory.CreateTempSubdirectory().FullName;

    private sealed class Directories(string root) : IApplicationDirectories
    {
        public string GetCacheDirectory() => Path.Combine(root, "cache");
        public string GetDatabase() => Path.Combine(root, "data");
        public string GetLog() => Path.Combine(root, "logs");
        public string GetRoot() => root;
        public string GetUpgrade() => Path.Combine(root, "upgrade");
    }

    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// Answers the site's activation routes: a code first, then the activation's status.
    /// </summary>
    private static async Task ServeAsync(HttpListener listener, Guid site, List<string> requests)
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            using var reader = new StreamReader(context.Request.InputStream);
            var body = await reader.ReadToEndAsync();
            requests.Add($"{context.Request.Url!.AbsolutePath} {body}");
            var reply = context.Request.Url.AbsolutePath.EndsWith("/status")
                ? $"{{\"success\":true,\"site\":\"{site}\",\"device\":3}}"
                : $"{{\"code\":\"K7Q2\",\"expires\":\"{DateTimeOffset.UtcNow.AddMinutes(5):o}\"}}";
            var bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = "application/json";
            await context.Response.OutputStream.WriteAsync(bytes);
            context.Response.Close();
        }
    }

    [Fact]
    public async Task Activation_GetsACodeFromTheSite_ThenStoresTheSiteAndDeviceItWasRedeemedFor()
    {
        var port = FreePort();
        var site = Guid.NewGuid();
        var requests = new List<string>();
        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        var serving = ServeAsync(listener, site, requests);
        await File.WriteAllTextAsync(Path.Combine(_root, "appsettings.json"), "{\"Device\":{\"Server\":\"x\"}}");
        using var services = new ServiceCollection()
            .AddLogging()
            .AddSharedServices()
            .AddSystemPersistence()
            .AddServerCommunication()
            .AddServerConnection($"http://127.0.0.1:{port}/", autoConnect: false)
            .AddSingleton<IApplicationDirectories>(new Directories(_root))
            .BuildServiceProvider();
        var repository = services.GetRequiredService<ISystemRepository>();
        await repository.InitializeAsync(CancellationToken.None);
        var activation = services.GetRequiredService<IActivationService>();
        var activated = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        activation.ActivationProgressChanged += progress =>
        {
            if (progress == ActivationProgress.Activated) activated.TrySetResult();
        };

        var result = await activation.CreateActivationAsync();
        await activated.Task.WaitAsync(TimeSpan.FromSeconds(10));
        listener.Stop();
        await serving;

        var device = JsonNode.Parse(await File.ReadAllTextAsync(Path.Combine(_root, "appsettings.json")))!["Device"]!;
        var systemId = await repository.GetSystemIdAsync(CancellationToken.None);
        await repository.TerminateAsync();
        Assert.Equal("K7Q2", result!.Code);
        Assert.Equal(3, (int)device["Number"]!);
        Assert.Equal(site.ToString(), (string)device["Site"]!);
        Assert.Equal("x", (string)device["Server"]!);
        Assert.Equal($"/activations/ {{\"systemId\":\"{systemId}\"}}", requests[0]);
        Assert.Contains("\"code\":\"K7Q2\"", requests[1]);
    }

    public void Dispose() => Directory.Delete(_root, true);
}
