/*
 * Supplies a parsed template body for a station number; the nullable return allows no template.
 */
using Microsoft.Extensions.DependencyInjection;
using Dorroza.Printing.Templates.Elements;
using Dorroza.Printing.Templates.Parsing;
using Dorroza.Settings;
using Microsoft.Extensions.Logging;

namespace Dorroza.Printing.Documents;

internal interface IPrintTemplateCache
{
	Body? GetTemplate(int station);
}
