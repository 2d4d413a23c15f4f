/*
 * Applies lifecycle operations to internal orders, expo orders and fulfillment orders. Every call
 * takes the command context.
 */
using Dorroza.State.Changes;
using Dorroza.State.Commands;

namespace Dorroza.State.Processing
{
    internal interface IOrderHandler
    {
        void Cancel(IOrderInternal order, ICommandContext context);
        void Finish(IExpoOrderInternal expoOrder, ICommandContext context);
        void Fulfill(IFulfillmentOrderInternal order, ICommandContext context);
        void OnAdded(IOrderInternal order, ICommandContext context);
        /// <summary>
        /// Ready and Recall are overloaded by order kind, so the static type of the argument picks
        /// which overload C# calls.
        /// </summary>
        void Ready(IExpoOrderInternal expoOrder, ICommandContext context);
        void Ready(IFulfillmentOrderInternal fulfillmentOrder, ICommandContext context);
        void Ready(IOrderInternal order, ICommandContext context);
        void Recall(IExpoOrderInternal expoOrder, ICommandContext context);
        void Recall(IFulfillmentOrderInternal fulfillmentOrder, ICommandContext context);
        /// <summary>
        /// Expo order release takes two flags, manual and expoOnlyItemsOnly, unlike the other
        /// operations here.
        /// </summary>
        void Release(IExpoOrderInternal expoOrder, bool manual, bool expoOnlyItemsOnly, ICommandContext context);
        void Update(IOrderInternal order, string table, ICommandContext context);
    }
}
