/*
 * Finalizes an order's modifiers using a delimiter, and builds its name string.
 */
using System.Collections.Generic;
using Dorroza.Api.Order;

namespace Dorroza.Ingestion.Printer.Generation;

public interface IOrderFinalizer
{
    List<NewOrderItem> FinalizeModifiers(NewOrderInternal order, string delimiter);

    string FinalizeName(NewOrderInternal order);
}
