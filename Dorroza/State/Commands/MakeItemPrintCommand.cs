/*
 * Command named MakeItemPrint with only the inherited order, station and item fields.
 */
namespace Dorroza.State.Commands;


public class MakeItemPrintCommand : MakeItemCommand
{
}
