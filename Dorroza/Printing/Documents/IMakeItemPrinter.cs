/*
 * Contract for asynchronously printing a single make item.
 */
using Dorroza.State;
using System.Threading.Tasks;

namespace Dorroza.Printing.Documents;

public interface IMakeItemPrinter
{
    Task PrintAsync(IMakeItem makeItem);
}
