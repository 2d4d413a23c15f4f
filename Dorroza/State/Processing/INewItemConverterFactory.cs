/*
 * Creates an item converter from an OrderAddCommand item, its item number and a shared context.
 */
using Dorroza.State.Commands;
using static Dorroza.State.Commands.OrderAddCommand;

namespace Dorroza.State.Processing
{
    internal interface INewItemConverterFactory
    {
        INewItemConverter CreateConverter(Item item, int itemNumber, NewItemContext context);
    }
}
