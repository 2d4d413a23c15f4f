using System.Security.Cryptography;
using System.Text;
using Dorroza.Webhooks.Inbound;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Dorroza.Tests.Webhooks;

public class OloWebhookTests
{
    private const string Secret = "shared-secret";
    private const string Path = "https://device.local/webhooks/olo/brand";

    private const string Payload = """
        {
          "id": "6f1c9a52-5a39-4a4e-9d3c-1a2b3c4d5e6f",
          "orderId": 1234,
          "brandName": "Brand",
          "storeNumber": "S-17",
          "storeUtcOffset": -5,
          "timePlaced": "20250301 11:40",
          "timeWanted": "20250301 12:30",
          "timeReady": "20250301 12:25",
          "deliveryMethod": "Drive-Thru",
          "orderingProvider": { "name": "App", "slug": "app" },
          "customer": { "firstName": "Ada", "lastName": "Lovelace", "contactNumber": "5551234567" },
          "customFields": [ { "key": "door", "value": "2" } ],
          "items": [
            {
              "productId": 77, "description": "Burger", "quantity": 2, "sellingPrice": 8.5,
              "recipientName": "Ada", "specialInstructions": "no onion",
              "modifiers": [ { "modifierId": 5, "description": "Cheese", "modifierQuantity": 1, "sellingPrice": 1,
                               "modifiers": [ { "modifierId": 6, "description": "Extra", "modifierQuantity": 1, "sellingPrice": 0 } ] } ]
            }
          ]
        }
        """;

    private static IWebhookParser CreateParser()
    {
        var services = new ServiceCollection()
            .AddSharedServices()
            .AddInboundWebhooks()
            .AddSingleton(typeof(ILogger<>), typeof(NullLogger<>));

        return services.BuildServiceProvider().GetRequiredService<IWebhookParser>();
    }

    private static HeaderDictionary Headers(string eventType, string secret)
    {
        const string messageId = "m-1";
        const string timestamp = "638765000000000000";
        var hash = HMACSHA256.HashData(Encoding.UTF8.GetBytes(secret), Encoding.UTF8.GetBytes($"{Path}\n{Payload}\n{messageId}\n{timestamp}"));

        return new HeaderDictionary
        {
            ["X-Olo-Signature"] = Convert.ToBase64String(hash),
            ["X-Olo-Timestamp"] = timestamp,
            ["X-Olo-Event-Type"] = eventType,
            ["X-Olo-Message-Id"] = messageId
        };
    }

    [Fact]
    public void SignedOrderPlacedWebhookBecomesAnOrder()
    {
        var parser = CreateParser();

        var route = parser.ParseRoute("olo", Guid.NewGuid().ToString());
        var result = parser.ParsePayload(Payload, Headers("OrderPlaced", Secret), route.Integrator!.Value, Path, Secret);

        Assert.Equal(ParsePayloadResultCode.Success, result.Code);
        Assert.Equal(WebhookType.OrderPlaced, result.Type);
        Assert.Equal("S-17", result.Site);
        Assert.Equal("m-1", result.MessageId);

        var order = result.Order!;
        Assert.Equal("Ada Lovelace", order.Name);
        Assert.Equal("App:Drive Thru", order.SourceChannelName);
        Assert.Equal("app", order.SourceChannelId);
        Assert.Equal("1234", order.SourceId);
        Assert.Equal("6f1c9a52-5a39-4a4e-9d3c-1a2b3c4d5e6f", order.IntegrationOrderId);
        Assert.Equal(new DateTimeOffset(2025, 3, 1, 12, 25, 0, TimeSpan.FromHours(-5)), order.RequestedTime);
        Assert.Equal("2", order.ExtendedData["door"]);

        var item = Assert.Single(order.Items);
        Assert.Equal(("Burger", 2, 8.5m, "no onion", "Ada"), (item.Name, item.Quantity, item.Price, item.Notes, item.Guest));
        var cheese = Assert.Single(item.Modifiers!);
        Assert.Equal("Cheese", cheese.Name);
        Assert.Equal("Extra", Assert.Single(cheese.Modifiers!).Name);
    }

    [Fact]
    public void WebhookIsRefusedOnBadSignatureUnknownTypeOrBadJson()
    {
        var parser = CreateParser();

        Assert.Equal(ParsePayloadResultCode.SignatureInvalid,
            parser.ParsePayload(Payload, Headers("OrderPlaced", "other-secret"), Integrator.Olo, Path, Secret).Code);
        Assert.Equal(ParsePayloadResultCode.TypeInvalid,
            parser.ParsePayload(Payload, Headers("Unknown", Secret), Integrator.Olo, Path, Secret).Code);
        Assert.Equal(ParsePayloadResultCode.JsonInvalid,
            parser.ParsePayload("[]", Headers("OrderPlaced", Secret), Integrator.Olo, Path, Secret).Code);
    }

    [Fact]
    public void CancelledWebhookNamesTheOrderAndNumericIntegratorIsRefused()
    {
        var parser = CreateParser();

        var result = parser.ParsePayload(Payload, Headers("OrderCancelled", Secret), Integrator.Olo, Path, Secret);

        Assert.Equal(WebhookType.OrderCancelled, result.Type);
        Assert.Equal("6f1c9a52-5a39-4a4e-9d3c-1a2b3c4d5e6f", result.CancelledOrder!.IntegrationOrderId);
        Assert.Null(parser.ParseRoute("1", Guid.NewGuid().ToString()).Integrator);
    }
}
