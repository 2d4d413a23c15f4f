/*
 * A scenario that runs and returns a ScenarioResult.
 */
namespace Dorroza.State.Timing.Priority.Scenarios;

interface IScenario
{
    ScenarioResult Execute();
}
