using Dorroza.TimeZone;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.TimeZone;

public class TimeZoneProviderTests
{
    private static ITimeZoneProvider CreateProvider() =>
        new ServiceCollection().AddTimeZoneServices().BuildServiceProvider().GetRequiredService<ITimeZoneProvider>();

    [Fact]
    public void GetAll_IsSortedByOffsetThenId()
    {
        var zones = CreateProvider().GetAll();

        Assert.Contains(zones, z => z.Id == "America/Chicago");
        Assert.Equal(zones.OrderBy(z => z.Offset).ThenBy(z => z.Id).Select(z => z.Id), zones.Select(z => z.Id));
    }

    [Fact]
    public void Get_ThrowsForAnUnknownId()
    {
        Assert.ThrowsAny<Exception>(() => CreateProvider().Get("Nowhere/Atlantis"));
    }
}
