namespace Dorroza.Shell.Utilities;

/// <summary>
/// The style of an order's priority rank.
/// </summary>
internal interface IPriorityFormatter
{
    string GetStyle(int? rank);
}
