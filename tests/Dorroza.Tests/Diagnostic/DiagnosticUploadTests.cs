using System.IO.Compression;
using System.Text.Json.Nodes;
using Dorroza.Application;
using Dorroza.Diagnostic;
using Dorroza.Persistence.System;
using Dorroza.Tests.Application;
using Dorroza.Tests.Persistence;
using Dorroza.Tests.Site;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Diagnostic;

public class DiagnosticUploadTests
{
    [Fact]
    public async Task ADiagnosticUpload_SendsTheSiteAPackageOfLogsDatabasesAndSettings()
    {
        using var directories = new TempDirectories();
        using var site = await SiteStandIn.StartAsync();
        var host = await ActivatedDevice.ActivateAsync(directories, site);
        Directory.CreateDirectory(Path.Combine(directories.GetLog(), "orders"));
        File.WriteAllText(Path.Combine(directories.GetLog(), "log20260101.txt"), "started");
        File.WriteAllText(Path.Combine(directories.GetLog(), "orders", "1.json"), "{}");

        await using var services = ActivatedDevice.CreateServices(directories, site.Url)
            .AddSingleton<IDeviceHostConfigProperties>(host)
            .BuildServiceProvider();
        await services.GetRequiredService<ISystemRepository>().InitializeAsync(CancellationToken.None);
        var diagnostics = services.GetRequiredService<IDiagnosticService>();
        var uploaded = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        diagnostics.DiagnosticUploadComplete += uploaded.SetResult;
        await diagnostics.StartAsync(CancellationToken.None);
        diagnostics.EnqueueDiagnosticUpload(DateTimeOffset.UtcNow);
        await uploaded.Task.WaitAsync(TimeSpan.FromSeconds(30));
        await diagnostics.StopAsync();
        await services.GetRequiredService<ISystemRepository>().TerminateAsync();

        var file = Assert.Single(JsonNode.Parse(await site.Client.GetStringAsync("backoffice/files"))!.AsArray());
        using var package = new ZipArchive(new MemoryStream(Convert.FromBase64String((string)file!["content"]!)));
        var entries = package.Entries.Select(i => i.FullName.Replace('\\', '/')).ToList();
        Assert.Contains("appsettings.json", entries);
        Assert.Contains("logs/log20260101.txt", entries);
        Assert.Contains("logs/orders/1.json", entries);
        Assert.Contains(entries, i => i.StartsWith("data/") && i.EndsWith(".db"));
    }
}
