/*
 * Produces a printable document from what the generator was created with.
 */
namespace Dorroza.Printing.Documents.Generation;

internal interface IDocumentGenerator
{
	Document Generate();
}
