/*
 * Contract for printing one expo order as an asynchronous operation.
 */
using Dorroza.State;
using System.Threading.Tasks;

namespace Dorroza.Printing.Documents;

public interface IExpoOrderPrinter
{
    Task PrintAsync(IExpoOrder expoOrder);
}
