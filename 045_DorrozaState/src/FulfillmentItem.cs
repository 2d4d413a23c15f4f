
namespace Dorroza.State

{
    /// <summary>
    /// Cancel and SetMakeStatus only set fields and raise no events, unlike MakeItem.
    /// </summary>
    class FulfillmentItem : StationItem, IFulfillmentItemInternal
    {
        /// <summary>
        /// Never assigned in the shown code, so FulfillmentOrder returns null as constructed here.
        /// </summary>
        private readonly IFulfillmentOrderInternal _fulfillmentOrder;
        private bool _isCanceled;
        private Status _makeStatus;

        public IFulfillmentOrderInternal FulfillmentOrder => _fulfillmentOrder;

        public bool IsCanceled => _isCanceled;

        public Status MakeStatus => _makeStatus;

        public void Cancel()
        {
            _isCanceled = true;
        }

        public void SetMakeStatus(Status status)
        {
            _makeStatus = status;
        }
    }
}
