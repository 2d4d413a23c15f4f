/*
 * Turns a state day part into a site DayPart; Resolve takes a site DayPart and returns nothing.
 */
using Dorroza.Historical.Site;
using Dorroza.State;

namespace Dorroza.Historical.Translation;

internal interface IDayPartTranslator
{
	void Resolve(Dorroza.Historical.Site.DayPart dayPart);
	Dorroza.Historical.Site.DayPart Translate(IDayPart state);
}
