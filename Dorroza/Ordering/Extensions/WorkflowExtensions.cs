using Dorroza.Settings.Site;

namespace Dorroza.Ordering.Extensions;

/// <summary>
/// Extension methods for workflow settings.
/// </summary>
internal static class WorkflowExtensions
{
    /// <summary>
    /// An item whose workflow has no path goes to no station, so it is ignored.
    /// </summary>
    internal static bool IsItemIgnored(this Workflow workflow)
        => workflow.Path == null;
}
