using Dorroza.Settings.Layout.Controls.ButtonFunctions.Parameters;

namespace Dorroza.Ordering.Settings.Layout.Controls.ButtonFunctions.Parameters;

/// <summary>
/// The course to put items in, or none to choose one. Declared from its callers: the properties they use.
/// </summary>
public class CourseParameters : IButtonFunctionParameters
{
    public Guid? CourseId { get; set; }
}
