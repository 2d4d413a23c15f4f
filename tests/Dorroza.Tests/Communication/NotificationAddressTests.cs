using Dorroza.Communication.Server;
using Dorroza.Communication.Server.Notifications;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Communication;

public class NotificationAddressTests
{
    [Theory]
    [InlineData("https://site.example/", "wss://ws-site.example/")]
    [InlineData("http://127.0.0.1:5090/", "ws://127.0.0.1:5090/")]
    public void TheNotificationSocketGoesToTheServersAddressAsAWebSocket(string server, string expected)
    {
        using var services = new ServiceCollection().AddServerConnection(server).BuildServiceProvider();

        Assert.Equal(new Uri(expected), services.GetRequiredService<NotificationSettings>().ServerUrl);
    }
}
