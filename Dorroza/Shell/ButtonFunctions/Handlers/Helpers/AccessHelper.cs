/*
 * Answers every access check with true, whatever the AccessType, and needs no constructor
 * dependencies.
 */
namespace Dorroza.Shell.ButtonFunctions.Handlers.Helpers {
    public class AccessHelper : IAccessHelper {
        #region Constructors

        public AccessHelper() { }

        #endregion Constructors

        #region Methods

        public bool CurrentEmployeeHasAccess(AccessType type) {
            return true;
        }

        #endregion Methods
    }
}
