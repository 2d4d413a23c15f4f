/*
 * Asynchronously logs one NewOrderInternal order.
 */
using Dorroza.Api.Order;

namespace Dorroza.Ingestion.Printer.Logging;

internal interface IOrderLogger
{
    Task LogOrderAsync(NewOrderInternal order);
}
