using System.Net.WebSockets;
using System.Text;
using Dorroza.Activation;
using Dorroza.Activation.Site;
using Dorroza.Api.Order.Notification.Site;
using Dorroza.Application;
using Dorroza.Authentication.Site;
using Dorroza.Communication.Server;
using Dorroza.Communication.Server.Activation;
using Dorroza.Communication.Server.Authentication;
using Dorroza.Communication.Server.Clients;
using Dorroza.Communication.Server.Connection;
using Dorroza.Communication.Server.Notifications;
using Dorroza.Communication.Server.Notifications.WebSockets;
using Dorroza.Notification.Site;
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

    [Fact]
    public async Task ANotification_WhoseCharacterIsSplitBetweenTwoFragments_ArrivesWhole()
    {
        var text = $$"""
            {"Type":"{{typeof(SubmitOrderMessage).FullName}}","Message":{"Order":{"Name":"Zoë","SourceChannelName":"Online",
            "Items":[{"Name":"Burger","Price":9.5,"Quantity":1}]},"Id":"{{Guid.NewGuid()}}","Application":"{{Guid.NewGuid()}}",
            "Timestamp":"2026-01-01T12:00:00+00:00"},"Id":"{{Guid.NewGuid()}}"}
            """;
        var bytes = Encoding.UTF8.GetBytes(text);
        // The first fragment ends after the first of the two bytes of "ë".
        var split = Array.IndexOf(bytes, (byte)0xC3) + 1;
        var fragments = new Queue<(byte[] Bytes, bool End)>([(bytes[..split], false), (bytes[split..], true)]);
        await using var services = new ServiceCollection()
            .AddLogging()
            .AddSharedServices()
            .AddServerCommunication()
            .BuildServiceProvider();
        var socket = Fake.Of<IClientWebSocket>(
            ("get_State", () => fragments.Count > 0 ? WebSocketState.Open : WebSocketState.Closed),
            ("ReceiveAsync", (ArraySegment<byte> buffer, CancellationToken _) =>
            {
                var (fragment, end) = fragments.Dequeue();
                fragment.CopyTo(buffer.Array!, buffer.Offset);
                return Task.FromResult(new WebSocketReceiveResult(fragment.Length, WebSocketMessageType.Text, end));
            }));
        var listener = services.GetRequiredService<INotificationListenerFactory>().CreateListener(socket);
        var received = new TaskCompletionSource<IMessage>(TaskCreationOptions.RunContinuationsAsynchronously);
        listener.NotificationReceived += (message, _) => received.TrySetResult(message);

        listener.Start();
        try
        {
            var message = await received.Task.WaitAsync(TimeSpan.FromSeconds(10));

            Assert.Equal("Zoë", Assert.IsType<SubmitOrderMessage>(message).Order.Name);
        }
        finally
        {
            listener.Stop();
        }
    }
}
