/*
 * Builds a site OrderItemProduction from a state order item.
 */
using Dorroza.Historical.Site;
using Dorroza.State;

namespace Dorroza.Historical.Translation;

internal interface IOrderItemProductionTranslator
{
	OrderItemProduction Translate(IOrderItem state);
}
