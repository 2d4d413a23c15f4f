/*
 * Builds one internal order item through a parameterless Execute call.
 */
using Dorroza.State.Commands;

namespace Dorroza.State.Processing
{
    internal interface INewItemConverter
    {
        IOrderItemInternal Execute();
    }
}
