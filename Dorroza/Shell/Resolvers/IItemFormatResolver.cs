using Dorroza.State;

namespace Dorroza.Shell.Resolvers;

/// <summary>
/// The highlighting that an order item's item formats ask for.
/// </summary>
internal interface IItemFormatResolver
{
    bool HighlightItem(IOrderItem item, out List<string> labels);

    bool HighlightModifier(IOrderItem item);

    bool ShowModifierOnExpo(IOrderItem item);
}
