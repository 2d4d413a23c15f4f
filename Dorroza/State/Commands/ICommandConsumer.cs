/*
 * Declares an asynchronous entry point that takes one command and returns a Task.
 */
using System.Threading.Tasks;

namespace Dorroza.State.Commands;

public interface ICommandConsumer
{
    Task ConsumeCommandAsync(ICommand command);
}
