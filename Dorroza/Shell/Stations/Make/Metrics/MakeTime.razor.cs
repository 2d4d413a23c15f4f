/*
 * Gives a station its average make time for the make-time metric. A calculator is built for the
 * station when the component starts and is disposed with it. GetValues reads it at the current
 * time and at ten minutes earlier, both with the argument 10, and turns the seconds returned into
 * TimeSpans.
 */
using Dorroza.Shell.Calculators;
using Dorroza.Shell.Extensions;

namespace Dorroza.Shell.Stations.Make.Metrics;

public partial class MakeTime : IDisposable
{
    [Inject]
    private IAverageMakeTimeCalculatorFactory AverageMakeTimeCalculatorFactory { get; set; }
    
    [Parameter]
    public int Station { get; set; }
    
    private IAverageMakeTimeCalculator _calculator;

    protected override void OnInitialized()
    {
        // This runs once per component instance, so changing Station later does not build a new
        // calculator.
        _calculator = AverageMakeTimeCalculatorFactory.Create(Station);
    }

    public void Dispose()
    {
        _calculator.Dispose();
    }
    
    private TimeSpanMetric.TimeSpanMetricValues GetValues()
    {
        var now = DateTimeOffset.Now;
        
        // Calculate returns seconds, and reading the same window shifted back ten minutes gives
        // the value the trend is compared against.
        return new TimeSpanMetric.TimeSpanMetricValues
        {
            CurrentValue = TimeSpan.FromSeconds(_calculator.Calculate(now, 10)),
            PriorValue = TimeSpan.FromSeconds(_calculator.Calculate(now.AddMinutes(-10), 10))
        };
    }
}
