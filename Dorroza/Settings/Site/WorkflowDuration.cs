/*
 * Pairs an integer duration with a step integer.
 */
namespace Dorroza.Settings.Site;

public class WorkflowDuration
{
    public int Duration { get; set; }

    public int Step { get; set; }
}
