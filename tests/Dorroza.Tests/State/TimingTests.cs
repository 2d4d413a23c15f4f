using Dorroza.State;
using Dorroza.State.Timing.Calculators;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.State;

public class TimingTests
{
    [Fact]
    public void OrderCalculatorGivesTheExpectedFinishFromTheStepDurations()
    {
        using var harness = new StateHarness();
        var command = StateHarness.NewOrder("Cid", duration: 120);
        harness.Apply(command);
        var order = harness.State.GetOrder(command.Id);
        var now = order.Created;

        var timing = harness.Services.GetRequiredService<IOrderCalculatorFactory>()
            .CreateCalculator(order, now)
            .Calculate()
            .ToOrderTiming();

        Assert.Equal(now.TruncateToSeconds(), timing.Release);
        Assert.Equal(150, timing.Finish);
        Assert.Equal(timing.Release!.Value.AddSeconds(timing.Finish!.Value), order.ExpectedFinishTime);
    }
}
