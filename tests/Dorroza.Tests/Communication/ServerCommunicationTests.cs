using Dorroza.Activation;
using Dorroza.Activation.Site;
using Dorroza.Application;
using Dorroza.Authentication.Site;
using Dorroza.Communication.Server;
using Dorroza.Communication.Server.Activation;
using Dorroza.Communication.Server.Authentication;
using Dorroza.Communication.Server.Clients;
using Dorroza.Communication.Server.Connection;
using Dorroza.Persistence.System;
using Dorroza.Platform.Device;
using Dorroza.Registration.Site;
using Dorroza.Tests.Application;
using Dorroza.Tests.Persistence;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Communication;

public class ServerCommunicationTests
{
    [Fact]
    public async Task AnExpiredToken_IsRenewedAfterTheRetryInterval_WhileRequestsKeepAskingForOne()
    {
        using var directories = new TempDirectories();
        var tokens = 0;
        await using var services = new ServiceCollection()
            .AddLogging()
            .AddSharedServices()
            .AddSystemPersistence()
            .AddServerCommunication()
            .AddSingleton<IApplicationDirectories>(directories)
            .AddSingleton<IDeviceHostConfigProperties>(new ActivatedDevice.HostConfig(Guid.NewGuid(), 4))
            .AddSingleton<IDeviceHostRuntimeProperties, DeviceHostRuntimeProperties>()
            .AddSingleton(Fake.Of<IRegistrationsServiceClientInternal>(("RegisterAsync", (Func<object?[], object?>)(_ =>
                Task.FromResult(new RegisterResult(RegisterResultCode.Success, "auth-code"))))))
            // The server issues tokens that last six seconds.
            .AddSingleton(Fake.Of<IAuthenticationServiceClient>(("AuthenticateAsync", (Func<object?[], object?>)(_ =>
                Task.FromResult(new AuthenticationResult(AuthenticationResultCode.Success,
                    new TokenInfo($"token-{++tokens}", DateTimeOffset.UtcNow.AddSeconds(6))))))))
            .BuildServiceProvider();
        var authorizer = services.GetRequiredService<IAuthorizer>();

        Assert.Equal("token-1", await authorizer.AuthorizeAsync(CancellationToken.None));
        // Each request to the server asks for a token, here ten a second.
        string? token;
        var deadline = DateTimeOffset.UtcNow.AddSeconds(15);
        do
        {
            await Task.Delay(100);
            token = await authorizer.AuthorizeAsync(CancellationToken.None);
        }
        while (token != "token-2" && DateTimeOffset.UtcNow < deadline);

        Assert.Equal("token-2", token);
    }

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
