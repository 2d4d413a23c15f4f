using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// The queue to change to, or none to choose one. Declared from its callers: the properties they use.
/// </summary>
public class ChangeQueueParameters : IButtonFunctionParameters
{
    public Guid? QueueId { get; set; }
}
