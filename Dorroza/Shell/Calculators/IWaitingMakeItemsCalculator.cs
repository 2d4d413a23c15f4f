using Dorroza.State;

namespace Dorroza.Shell.Calculators;

/// <summary>
/// Counts the make items waiting at a station.
/// </summary>
internal interface IWaitingMakeItemsCalculator : IDisposable
{
    event Action? Changed;
    bool ShouldConsiderItem(IMakeItem makeItem);
    int Calculate();
}
