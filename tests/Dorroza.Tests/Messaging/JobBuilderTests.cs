using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Dorroza.Api.Order.Events;
using Dorroza.Messaging;
using Dorroza.Messaging.Webhooks;
using Dorroza.State;
using Dorroza.Text.Json;
using Dorroza.Webhooks;
using Microsoft.Extensions.DependencyInjection;
using IntegrationApplication = Dorroza.Integrations.Site.Application;

namespace Dorroza.Tests.Messaging;

public class JobBuilderTests
{
    private sealed class TestOrder : IMessagingOrder
    {
        public int? DestinationNumber => 1;
        public DateTimeOffset? ExpectedFinishTime => null;
        public IEnumerable<IGuestMessage> GuestMessages => [];
        public Guid Id { get; } = Guid.NewGuid();
        public DateTimeOffset InitialExpectedFinishTime => default;
        public string Name => "Sam";
        public string Phone => "5550123";
        public DateTimeOffset? RequestedFinishTime => null;
        public bool SendGuestNotifications => true;
    }

    [Fact]
    public void Build_GivesEachApplicationAJobSignedWithItsSecret()
    {
        var builder = new JobBuilder(
            new ServiceCollection().AddSharedServices().BuildServiceProvider().GetRequiredService<IJsonSerializer>(),
            new SignatureGenerator());
        var order = new TestOrder();
        IntegrationApplication[] applications =
        [
            new() { Id = Guid.NewGuid(), Name = "A", WebhookSecret = "one", WebhookUrl = "http://127.0.0.1/a" },
            new() { Id = Guid.NewGuid(), Name = "B", WebhookSecret = "two", WebhookUrl = "http://127.0.0.1/b" }
        ];
        var time = DateTimeOffset.UtcNow;

        var jobs = builder.Build(applications, time, 5, order, "Main St", EventType.OrderReady, WebhookTrigger.OrderReady,
            application => new { application.Name });

        Assert.Equal(["A", "B"], jobs.Select(i => i.ApplicationName));
        foreach (var (job, secret) in jobs.Zip(["one", "two"]))
        {
            using var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secret));
            Assert.Equal(Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(job.Data))), job.Headers.Single(i => i.Key == "Dorroza-Signature").Value);
            using var envelope = JsonDocument.Parse(job.Data);
            Assert.Equal(job.Id, envelope.RootElement.GetProperty("id").GetGuid());
            Assert.Equal(job.ApplicationName, envelope.RootElement.GetProperty("data").GetProperty("name").GetString());
            Assert.Equal(time.AddMinutes(5), job.Expiry);
            Assert.Equal(order.Id, job.Order);
        }
    }
}
