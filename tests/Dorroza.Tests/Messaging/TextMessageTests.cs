using Dorroza.Messaging;
using Dorroza.Messaging.Client;
using Microsoft.Extensions.DependencyInjection;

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
}
