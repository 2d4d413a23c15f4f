/*
 * Text alignment choices for document content; Left is zero, so an unset value means left.
 */
using System.Xml.Serialization;

namespace Dorroza.Printing.Documents;

public enum Alignment
{
  Left,
	Center,
	Right
}
