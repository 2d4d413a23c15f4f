/*
 * Implements IPostCloseHelper without injected dependencies; OrderClosed accepts the order and
 * employee ids and returns without acting on them.
 */
namespace Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers {
    public class PostCloseHelper : IPostCloseHelper {
        #region Constructors

        public PostCloseHelper() {
        }

        #endregion Constructors

        #region Methods

        public void OrderClosed(Guid orderId, Guid employeeId) {
        }

        #endregion Methods
    }
}
