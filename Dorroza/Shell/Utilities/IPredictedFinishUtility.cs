using Dorroza.State;
using MudBlazor;

namespace Dorroza.Shell.Utilities;

/// <summary>
/// How an order's predicted finish compares with its target.
/// </summary>
internal interface IPredictedFinishUtility
{
    Color GetColor(IOrder order);
    Color GetColor(PredictedFinishStatus status);
    string GetDisplay(IOrder order, bool label);
    PredictedFinishStatus GetStatus(IOrder order);
    TimeSpan GetFinishOffset(IOrder order);
    DateTimeOffset GetFinishTime(IOrder order);
    DateTimeOffset GetTargetTime(IOrder order);
}
