using Dorroza.State;

namespace Dorroza.Shell.Utilities;

/// <summary>
/// Checks on the items of an expo order.
/// </summary>
internal interface IExpoOrderUtility
{
    bool HasUnapprovedMakeItems(IExpoOrder expoOrder);
    bool HasUnfinishedMakeItems(IExpoOrder expoOrder);
    bool HasUnstartedMakeItems(IExpoOrder expoOrder);
    bool HasUnapprovedItems(IExpoOrder expoOrder);
}
