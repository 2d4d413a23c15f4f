/*
 * Converts orders and items from state or API models into print models. The state variants also
 * take a consolidateItems flag, and each source has one method for a whole order and one for a
 * list of items.
 */
using System.Collections.Generic;
using Dorroza.State;
using Dorroza.State.Services;

namespace Dorroza.Printing.Documents.Generation
{
	internal interface IPrintTranslator
	{
		PrintOrder TranslateFromState(IOrder order, bool consolidateItems);
		List<PrintItem> TranslateFromApi(IEnumerable<NewItem> newItems);
		PrintOrder TranslateFromApi(NewOrder order);
		List<PrintItem> TranslateFromState(IEnumerable<IOrderItem> orderItems, bool consolidateItems);
	}
}
