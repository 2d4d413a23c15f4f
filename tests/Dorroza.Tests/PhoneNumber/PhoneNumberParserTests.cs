using Dorroza.PhoneNumber;

namespace Dorroza.Tests.PhoneNumber;

public class PhoneNumberParserTests
{
    private readonly PhoneNumberParser _parser = new();

    [Fact]
    public void Format_GivesTheNationalFormWithItsExtension()
    {
        Assert.Equal("(212) 555-0123 ext. 45", _parser.Format("212-555-0123 ext. 45"));
    }

    [Fact]
    public void TryParseNumber_RefusesLettersWithoutAnExtensionAndKeepsThemInFormat()
    {
        Assert.False(_parser.TryParseNumber("555-CALL-NOW", out var number));
        Assert.Null(number);
        Assert.Equal("888", _parser.Format("888"));
    }
}
