using Dorroza.Threading;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;

namespace Dorroza.Tests.Threading;

public class BackgrounderTests
{
    private readonly IServiceProvider _services = new ServiceCollection().AddSharedServices().BuildServiceProvider();

    [Fact]
    public async Task Wake_RunsTheWorkAgainBeforeItsWaitEnds_AndStopEndsIt()
    {
        var runs = 0;
        var ran = new SemaphoreSlim(0);
        using var backgrounder = _services.GetRequiredService<IBackgrounderFactory>().Create(
            _ =>
            {
                Interlocked.Increment(ref runs);
                ran.Release();
                return Task.FromResult(Timeout.Infinite);
            },
            NullLogger.Instance);

        backgrounder.Start();
        Assert.True(await ran.WaitAsync(5000));
        backgrounder.Wake();
        Assert.True(await ran.WaitAsync(5000));
        backgrounder.Stop();

        Assert.Equal(2, runs);
        Assert.False(backgrounder.IsRunning);
    }

    [Fact]
    public async Task Debounce_RunsOnlyTheLastActionOfABurst()
    {
        using var debouncer = _services.GetRequiredService<IDebouncerFactory>().Create();
        var done = new TaskCompletionSource<int>();

        debouncer.Debounce(50, () => done.TrySetResult(1));
        debouncer.Debounce(50, () => done.TrySetResult(2));

        Assert.Equal(2, await done.Task.WaitAsync(TimeSpan.FromSeconds(5)));
    }
}
