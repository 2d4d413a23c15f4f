/*
 * Produces a NewOrderInternal from a generator's inputs.
 */
using Dorroza.Api.Order;

namespace Dorroza.Ingestion.Printer.Generation;

public interface IOrderGenerator
{
    NewOrderInternal Generate();
}
