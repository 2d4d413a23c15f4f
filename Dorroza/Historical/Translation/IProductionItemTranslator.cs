/*
 * Builds site production items from either state expo items or state make items, and resolves a
 * site production item; fully qualified names pick the site type.
 */
using Dorroza.Historical.Site;
using Dorroza.State;

namespace Dorroza.Historical.Translation;

internal interface IProductionItemTranslator
{
	void Resolve(Dorroza.Historical.Site.ProductionItem productionItem);
	Dorroza.Historical.Site.ProductionItem TranslateExpoItem(IExpoItem state);
	Dorroza.Historical.Site.ProductionItem TranslateMakeItem(IMakeItem state);
}
