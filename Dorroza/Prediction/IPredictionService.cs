/*
 * Public entry point for step-duration predictions, with initialization and termination.
 */
using Dorroza.Prediction.Site;

namespace Dorroza.Prediction;

public interface IPredictionService
{
    StepDuration[] GetDurations(string name, string sourceId);
    Task InitializeAsync(CancellationToken cancellationToken);
    Task TerminateAsync();
}
