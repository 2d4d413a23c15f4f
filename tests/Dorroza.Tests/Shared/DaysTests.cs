namespace Dorroza.Tests.Shared;

public class DaysTests
{
    [Fact]
    public void Days_StepAcrossTheWeekEnd_AndMatchTheirDayOfWeek()
    {
        Assert.Equal(Days.Sunday, Days.Saturday.GetNextDay());
        Assert.Equal(Days.Saturday, Days.Sunday.GetPreviousDay());
        Assert.Equal(Days.Thursday, Days.Wednesday.GetNextDay());
        Assert.True((Days.Monday | Days.Friday).HasFlag(DayOfWeek.Friday.ToDays()));
    }
}
