namespace Dorroza.Shell.Services.Printing;

/// <summary>
/// The orientation of a printed label. Declared from its callers.
/// </summary>
public enum LabelOrientation
{
}
