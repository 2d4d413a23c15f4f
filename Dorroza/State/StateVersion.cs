using System.Text.Json;

namespace Dorroza.State;

/// <summary>
/// Numbered versions of the stored state format. Each constant is one step higher than the previous
/// one.
/// </summary>
internal static class StateVersion
{
    /// <summary>
    /// Added AutoStartItem to MakeQueue.InsertMany, data from CancelMake, Converted remove magazines on IsCancelOrder to function, added data to CancelMake stored procedure, updated Duration to Options, converted remove magazines on IsCancelOrder to function, added order_item_key_ingredientss table
    /// </summary>
    internal const int V20250825 = 5;

    /// <summary>
    /// Added Review to entity and updated Review (approval) data
    /// </summary>
    internal const int V20260113 = 6;
}
