
/*
 * Extends StationItem with a link to its fulfillment order, a cancel flag and a make status. The
 * base receives the order item's Id as this item's own Id.
 */
namespace Dorroza.State

{
    class FulfillmentItem : StationItem, IFulfillmentItemInternal
    {
        private readonly IFulfillmentOrderInternal _fulfillmentOrder;
        private bool _isCanceled;
        private Status _makeStatus;

        internal FulfillmentItem(int station, int originalStation, IOrderItemInternal orderItem,
                                 IFulfillmentOrderInternal fulfillmentOrder, int step) :
            base(orderItem.Id, station, originalStation, orderItem, step)
        {
            _fulfillmentOrder = fulfillmentOrder;
        }

        public IFulfillmentOrderInternal FulfillmentOrder => _fulfillmentOrder;

        public bool IsCanceled => _isCanceled;

        public Status MakeStatus => _makeStatus;

        public void Cancel()
        {
            // Only sets the flag. It raises no event and cannot be undone.
            _isCanceled = true;
        }

        public void SetMakeStatus(Status status)
        {
            _makeStatus = status;
        }
    }
}
