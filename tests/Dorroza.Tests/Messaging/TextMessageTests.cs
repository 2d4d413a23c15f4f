using Dorroza.Messaging;
using Dorroza.Messaging.Client;
using Dorroza.Messaging.Persistence;
using Dorroza.Messaging.Server;
using Dorroza.Messaging.Site;
using Dorroza.Messaging.Texts;
using Dorroza.Settings.Site;
using Dorroza.SiteInfo;
using Dorroza.State.Services;
using Dorroza.Threading;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;

namespace Dorroza.Tests.Messaging;

public class TextMessageTests
{
    private readonly IServiceProvider _services = new ServiceCollection().AddMessagingClient().BuildServiceProvider();

    [Fact]
    public void ParsedTemplate_BecomesTheTextWithItsReplaceablesFilled()
    {
        var parsed = _services.GetRequiredService<ITextMessageParser>()
            .Parse("{SiteName}: your order is ready at {ExpectedFinishTime}. {SiteName}");

        Assert.Equal(["SiteName", "ExpectedFinishTime"], parsed.Replaceables.Order(StringComparer.Ordinal).Reverse());

        var text = _services.GetRequiredService<ITextMessageBuilder>().Build(parsed.Message,
            new Dictionary<string, string> { ["SiteName"] = "Main St", ["ExpectedFinishTime"] = "12:30" });

        Assert.Equal("Main St: your order is ready at 12:30. Main St", text);
    }

    [Fact]
    public void Parse_ReportsAnUnknownReplaceable_AndRefusesAnEmptyTemplate()
    {
        var parser = _services.GetRequiredService<ITextMessageParser>();

        var exception = Assert.Throws<InvalidReplaceableException>(() => parser.Parse("Hi {GuestName}"));
        Assert.Equal("GuestName", exception.Replaceable);
        Assert.Throws<ParserException>(() => parser.Parse(""));
    }

    [Fact]
    public void ATextWithNoOrder_FillsItsRequestedTimeWithAsap()
    {
        var parsed = _services.GetRequiredService<ITextMessageParser>().Parse("Ready at {RequestedTime}");
        var builder = new RequestBuilder(_services.GetRequiredService<ITextMessageBuilder>(), new ReplaceableProvider(NullLogger<TextService>.Instance));

        var request = builder.Build(new TextMessage(parsed.Message, parsed.Replaceables, new GuestMessage()), "5550123",
            DateTimeOffset.Now, 30, null, null, "Main St", TextTrigger.OrderReady);

        Assert.Equal("Ready at " + Resources.ASAP, request.Message);
    }

    [Fact]
    public async Task ASentTextWithNoOrder_IsDeletedFromTheQueue()
    {
        var deleted = new List<Guid>();
        var service = new TextService(
            Fake.Of<IMessagingRepository>(("DeleteTextAsync", (Func<Guid, Task>)(id => { deleted.Add(id); return Task.CompletedTask; }))),
            Fake.Of<ITextsServiceClient>(), Fake.Of<IMessageProvider>(), Fake.Of<ISiteInfoService>(), Fake.Of<IRequestBuilder>(),
            Fake.Of<IStateService>(), Fake.Of<IBackgrounderFactory>(), NullLogger<TextService>.Instance);
        var request = new TextRequest { Id = Guid.NewGuid(), Expiry = DateTimeOffset.UtcNow.AddMinutes(30), Trigger = TextTrigger.OrderReady };
        service.Requests.Enqueue(request);

        Assert.Equal(-1, await service.ProcessAsync(CancellationToken.None));
        Assert.Equal([request.Id], deleted);
    }
}
