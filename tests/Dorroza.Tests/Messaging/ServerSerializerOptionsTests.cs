using System.Text.Json;
using Dorroza.Messaging.Site;
using Dorroza.Webhooks;

namespace Dorroza.Tests.Messaging;

public class ServerSerializerOptionsTests
{
    [Fact]
    public void WebhookRequest_CarriesItsDataAsJson_AndItsTriggerByName()
    {
        var request = new WebhookRequest
        {
            ApplicationName = "Partner",
            Data = """{"id":1}""",
            SiteName = "Main St",
            Trigger = WebhookTrigger.OrderReady,
            Url = "http://127.0.0.1/hook"
        };

        var json = JsonSerializer.Serialize(request, Dorroza.Messaging.Server.JsonSerializerOptionsCache.Web);
        using var document = JsonDocument.Parse(json);

        Assert.Equal(1, document.RootElement.GetProperty("data").GetProperty("id").GetInt32());
        Assert.Equal("OrderReady", document.RootElement.GetProperty("trigger").GetString());

        var read = JsonSerializer.Deserialize<WebhookRequest>(json, Dorroza.Messaging.Server.JsonSerializerOptionsCache.Web)!;
        Assert.Equal("""{"id":1}""", read.Data);
        Assert.Equal(WebhookTrigger.OrderReady, read.Trigger);
    }
}
