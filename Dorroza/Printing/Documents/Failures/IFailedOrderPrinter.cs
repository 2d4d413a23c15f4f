/*
 * Contract for printing a failed API order or a prebuilt document.
 */
using System.Threading.Tasks;
using Dorroza.State.Services;

namespace Dorroza.Printing.Documents.Failures
{
	public interface IFailedOrderPrinter
	{
		Task PrintAsync(NewOrder newOrder);
		Task PrintAsync(Document document);
	}
}
