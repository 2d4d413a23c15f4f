using System.Globalization;
using Dorroza.Printing;
using Dorroza.Printing.Templates.Elements;
using Dorroza.Printing.Templates.Parsing;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Printing;

using Text = Dorroza.Printing.Templates.Elements.Text;

public class PrintTemplateTests
{
    private static IPrintTemplateBodyParser CreateParser() =>
        new ServiceCollection().AddPrinterTemplate().BuildServiceProvider().GetRequiredService<IPrintTemplateBodyParser>();

    [Fact]
    public void Parse_BuildsTheElementTreeWithReplaceableTokens()
    {
        var body = CreateParser().Parse(
            "<Body PaperWidth=\"58\"><Line><Text>Order {OrderName}</Text></Line>" +
            "<Items><Item><Line><Text>{ItemQuantity} x {ItemName}</Text></Line></Item></Items></Body>");

        Assert.Equal(58, body.PaperWidth);
        var item = Assert.Single(Assert.IsType<Items>(body.Elements[1]).Elements);
        var text = Assert.IsType<Text>(Assert.IsType<Line>(Assert.Single(item.Elements)).Elements[0]);
        Assert.Equal(
            [new TextToken("ItemQuantity", true), new TextToken(" x ", false), new TextToken("ItemName", true)],
            text.Tokens);
    }

    [Fact]
    public void Parse_ReadsAPaperWidthWithADecimalPointWhateverTheCulture()
    {
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
        try
        {
            Assert.Equal(69.5, CreateParser().Parse("<Body PaperWidth=\"69.5\"/>").PaperWidth);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Theory]
    [InlineData("<Body><Line><Text>{NoSuchValue}</Text></Line></Body>")]
    [InlineData("<Body PaperWidth=\"79\"/>")]
    [InlineData("<Body><Line>")]
    [InlineData("<Line/>")]
    public void Parse_RefusesWhatATemplateCannotHold(string template)
    {
        Assert.Throws<ParserException>(() => CreateParser().Parse(template));
    }
}
