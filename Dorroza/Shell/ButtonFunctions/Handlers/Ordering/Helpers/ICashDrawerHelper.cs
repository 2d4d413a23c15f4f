/*
 * Declares async notifications for a closed order, an applied payment and removed payments, each
 * keyed by order id and returning success.
 */
namespace Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers {
    public interface ICashDrawerHelper {
        Task<bool> OrderClosedAsync(Guid orderId, Guid employeeId);

        Task<bool> PaymentAppliedAsync(Guid orderId, Guid paymentId);

        Task<bool> PaymentsRemovedAsync(Guid orderId, List<Guid> paymentIds);
    }
}
