/*
 * Contract for asynchronously reporting a single command.
 */
using Dorroza.State.Commands;
using System.Threading.Tasks;

namespace Dorroza.State.Services.Eventing;

internal interface ICommandReporter
{
    Task ReportAsync(ICommand command);
}
