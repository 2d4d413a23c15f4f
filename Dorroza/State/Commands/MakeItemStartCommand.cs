/*
 * Command named MakeItemStart with only the inherited order, station and item fields.
 */
namespace Dorroza.State.Commands;


public class MakeItemStartCommand : MakeItemCommand
{
}
