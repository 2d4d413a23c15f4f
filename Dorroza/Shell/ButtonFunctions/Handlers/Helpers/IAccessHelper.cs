/*
 * Lists the guarded operations as AccessType values and declares the check of whether the current
 * employee may perform one.
 */
namespace Dorroza.Shell.ButtonFunctions.Handlers.Helpers {
    public enum AccessType {
        CashDrawerBanking,
        NoSale,
        OpenTab,
        OpenTable,
        ReopenOrder,
        SelfBanking,
        StartBank
    }
    public interface IAccessHelper {
        bool CurrentEmployeeHasAccess(AccessType type);
    }
}
