/*
 * Paper cut choices for a document; None is zero, so an unset value means no cut.
 */
using System.Xml.Serialization;

namespace Dorroza.Printing.Documents;

public enum Cut
{
  None,
  Partial,
  Full
}
