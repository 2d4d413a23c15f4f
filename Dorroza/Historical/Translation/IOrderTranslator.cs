/*
 * Turns a state order into a site Order, which the alias makes Order mean, and resolves site
 * orders.
 */
using Dorroza.Historical.Site;
using Dorroza.State;
using Order = Dorroza.Historical.Site.Order;

namespace Dorroza.Historical.Translation;

internal interface IOrderTranslator
{
	void Resolve(Order order);
	Order Translate(IOrder state);
}
