/*
 * Substitutes values into template text for the given replaceable names.
 */
using System.Collections.Generic;

namespace Dorroza.Printing.Documents.Generation;

internal interface IParameterReplacer
{
	string Replace(string text, IEnumerable<string> replaceables);
}
