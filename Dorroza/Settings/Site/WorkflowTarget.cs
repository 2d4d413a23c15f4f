/*
 * Workflow targets Items (0, the default), Modifiers, Both and Manual.
 */
namespace Dorroza.Settings.Site;

public enum WorkflowTarget
{
    Items = 0,
    Modifiers = 1,
    Both = 2,
    Manual = 3
}
