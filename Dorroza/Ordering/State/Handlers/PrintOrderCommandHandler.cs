/*
 * Counts a print of an order by incrementing its print count; calculated changes on the command
 * are still applied by the base handler afterwards.
 */
using Dorroza.Ordering.State.Commands;
using System;

namespace Dorroza.Ordering.State.Handlers
{
    internal class PrintOrderCommandHandler : OrderCommandHandler<PrintOrderCommand>
    {
        public PrintOrderCommandHandler(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        protected override void HandleCommand(PrintOrderCommand command, Order order)
        {
            order.IncrementPrintCount();
        }
    }
}
