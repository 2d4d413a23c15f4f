using Dorroza.Activation;
using Dorroza.Activation.Site;
using Dorroza.Application;
using Dorroza.Communication.Server;
using Dorroza.Communication.Server.Activation;
using Dorroza.Communication.Server.Clients;
using Dorroza.Communication.Server.Connection;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Communication;

public class ServerCommunicationTests
{
    [Fact]
    public async Task AnActivationCode_IsCheckedOnThroughServerOutages_UntilItIsRedeemed()
    {
        var checks = 0;
        await using var services = new ServiceCollection()
            .AddLogging()
            .AddSharedServices()
            .AddServerCommunication()
            .AddSingleton(Fake.Of<IDeviceHostSystemIdProvider>(("GetSystemIdAsync", (CancellationToken _) => Task.FromResult("system"))))
            .AddSingleton(Fake.Of<ISettingsEditor>())
            .AddSingleton(Fake.Of<IActivationsServiceClient>(
                ("CreateActivationAsync", (Func<object?[], object?>)(_ =>
                    Task.FromResult(new ActivationResult { Code = "123456", Expires = DateTimeOffset.UtcNow.AddMinutes(5) }))),
                // Not reachable on the first and third checks; redeemed by the fourth.
                ("CheckActivationStatusAsync", (Func<object?[], object?>)(_ => ++checks switch
                {
                    1 or 3 => throw new ServerCommunicationException(ServerResult.NotAvailable, "Server not available."),
                    2 => Task.FromResult(new ActivationStatusResult()),
                    _ => Task.FromResult(new ActivationStatusResult { Success = true, Site = Guid.NewGuid(), Device = 4 })
                }))))
            .BuildServiceProvider();
        var activation = services.GetRequiredService<IActivationService>();
        var activated = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        activation.ActivationProgressChanged += progress =>
        {
            if (progress == ActivationProgress.Activated) activated.TrySetResult();
        };

        Assert.NotNull(await activation.CreateActivationAsync());

        await activated.Task.WaitAsync(TimeSpan.FromSeconds(10));
    }
}
