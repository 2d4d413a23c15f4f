/*
 * String names for state object kinds, each set by nameof to its own identifier, so renaming a
 * constant also changes its value.
 */
#nullable enable
namespace Dorroza.State.Services.Validation;

internal static class StateType
{
    internal const string ExpoItem = nameof(ExpoItem);

    internal const string ExpoOrder = nameof(ExpoOrder);

    internal const string FulfillmentBatch = nameof(FulfillmentBatch);

    internal const string FulfillmentOrder = nameof(FulfillmentOrder);

    internal const string MakeItem = nameof(MakeItem);

    internal const string Order = nameof(Order);
}
