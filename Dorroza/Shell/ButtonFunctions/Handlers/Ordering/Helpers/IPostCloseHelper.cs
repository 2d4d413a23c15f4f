/*
 * Declares a synchronous hook taking a closed order's id and an employee id.
 */
namespace Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers {
    public interface IPostCloseHelper {
        #region Methods

        void OrderClosed(Guid orderId, Guid employeeId);

        #endregion Methods
    }
}
