/*
 * Builds a site OrderUpdate from a state order.
 */
using Dorroza.Historical.Site;
using Dorroza.State;

namespace Dorroza.Historical.Translation;

internal interface IOrderUpdateTranslator
{
	OrderUpdate Translate(IOrder state);
}
