/*
 * Estimates a station's reaction time in whole seconds as the mean gap between release and start
 * of the items that started in a recent window. An item released at 10:00:00 and started at
 * 10:00:40, and another with a 50 s gap, give (40 + 50) / 2 = 45. Negative gaps count as zero.
 * With no queue or no items in the window the result is 0.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.State.Timing.Stations;

public class ReactionTimeCalculator : IReactionTimeCalculator
{
    public const int DefaultHistoryMinutes = 30;
    private readonly IServiceProvider _serviceProvider;

    public ReactionTimeCalculator
    (
        IServiceProvider serviceProvider
    )
    {
        _serviceProvider = serviceProvider;
    }

    public int Calculate
    (
        int station,
        DateTimeOffset time,
        int historyMinutes = DefaultHistoryMinutes
    )
    {
        var state = _serviceProvider.GetRequiredService<IState>();
        var makeQueue = state.GetMakeQueue(station);
        if(makeQueue == null)
        {
            return 0;
        }

        var releasedSince = time.AddMinutes(-historyMinutes);
        // Items with no StartedTime drop out here, because a lifted comparison with null is false.
        // The window includes its start and excludes time itself.
        var makeItems = makeQueue.GetItems().Where(i => i.StartedTime >= releasedSince && i.StartedTime < time);
        var totalReactionTime = TimeSpan.Zero;

        var count = 0;
        foreach(var makeItem in makeItems)
        {
            var reactionTime = makeItem.StartedTime!.Value - makeItem.ReleasedTime!.Value;
            totalReactionTime += reactionTime < TimeSpan.Zero ? TimeSpan.Zero : reactionTime;
            count++;
        }

        if(count == 0)
        {
            return 0;
        }

        // The cast truncates toward zero, so a 45.8 s mean becomes 45.
        return (int) (totalReactionTime.TotalSeconds / count);
    }
}
