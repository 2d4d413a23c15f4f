/*
 * The outcome codes of a scenario: success, failure or skip.
 */
namespace Dorroza.State.Timing.Priority.Scenarios;

enum ScenarioResultCode
{
    Success,
    Failed,
    Skip
}
