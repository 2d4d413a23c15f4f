/*
 * Builds a site OrderProduction from a state order.
 */
using Dorroza.Historical.Site;
using Dorroza.State;

namespace Dorroza.Historical.Translation;

internal interface IOrderProductionTranslator
{
	OrderProduction Translate(IOrder state);
}
