/*
 * Underline styles for document text; None is zero, so an unset value means no underline.
 */
using System.Xml.Serialization;

namespace Dorroza.Printing.Documents;

public enum Underline
{
	None,
	Single,
	Double
}
