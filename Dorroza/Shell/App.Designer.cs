namespace Dorroza.Shell {
    partial class Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class App {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal App() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dorroza.Shell.Resources.App", typeof(App).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string ASAP {
            get {
                return ResourceManager.GetString("ASAP", resourceCulture);
            }
        }
        
        internal static string AssignGuest {
            get {
                return ResourceManager.GetString("AssignGuest", resourceCulture);
            }
        }
        
        internal static string Available {
            get {
                return ResourceManager.GetString("Available", resourceCulture);
            }
        }
        
        internal static string ButtonFunctionHandlerNotFound {
            get {
                return ResourceManager.GetString("ButtonFunctionHandlerNotFound", resourceCulture);
            }
        }
        
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        internal static string CannotApplyRefundToClosedOrder {
            get {
                return ResourceManager.GetString("CannotApplyRefundToClosedOrder", resourceCulture);
            }
        }
        
        internal static string CannotReleaseItemsOnClosedOrder {
            get {
                return ResourceManager.GetString("CannotReleaseItemsOnClosedOrder", resourceCulture);
            }
        }
        
        internal static string CannotRemoveModifiersFromAClosedOrder {
            get {
                return ResourceManager.GetString("CannotRemoveModifiersFromAClosedOrder", resourceCulture);
            }
        }
        
        internal static string CannotRemovePaymentsFromAClosedOrder {
            get {
                return ResourceManager.GetString("CannotRemovePaymentsFromAClosedOrder", resourceCulture);
            }
        }
        
        internal static string CannotRemoveSurchargesFromAClosedOrder {
            get {
                return ResourceManager.GetString("CannotRemoveSurchargesFromAClosedOrder", resourceCulture);
            }
        }
        
        internal static string CannotSplitIfAlreadySplit {
            get {
                return ResourceManager.GetString("CannotSplitIfAlreadySplit", resourceCulture);
            }
        }
        
        internal static string CannotSplitItemsOnAClosedOrder {
            get {
                return ResourceManager.GetString("CannotSplitItemsOnAClosedOrder", resourceCulture);
            }
        }
        
        internal static string CannotSplitVoidedItems {
            get {
                return ResourceManager.GetString("CannotSplitVoidedItems", resourceCulture);
            }
        }
        
        internal static string CanOnlySplitOneItemAtATime {
            get {
                return ResourceManager.GetString("CanOnlySplitOneItemAtATime", resourceCulture);
            }
        }
        
        internal static string CanOnlySplitTwoOrMoreParts {
            get {
                return ResourceManager.GetString("CanOnlySplitTwoOrMoreParts", resourceCulture);
            }
        }
        
        internal static string CashDrawerMadePublic {
            get {
                return ResourceManager.GetString("CashDrawerMadePublic", resourceCulture);
            }
        }
        
        internal static string CashDrawerWasAssigned {
            get {
                return ResourceManager.GetString("CashDrawerWasAssigned", resourceCulture);
            }
        }
        
        internal static string ChangeDue {
            get {
                return ResourceManager.GetString("ChangeDue", resourceCulture);
            }
        }
        
        internal static string ChangeMenu {
            get {
                return ResourceManager.GetString("ChangeMenu", resourceCulture);
            }
        }
        
        internal static string ChangeQuantity {
            get {
                return ResourceManager.GetString("ChangeQuantity", resourceCulture);
            }
        }
        
        internal static string ClearFilter {
            get {
                return ResourceManager.GetString("ClearFilter", resourceCulture);
            }
        }

        internal static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }

        internal static string DeleteAllItems {
            get {
                return ResourceManager.GetString("DeleteAllItems", resourceCulture);
            }
        }
        
        internal static string DeleteAllItemsPrompt {
            get {
                return ResourceManager.GetString("DeleteAllItemsPrompt", resourceCulture);
            }
        }
        
        internal static string DestinationNotFound {
            get {
                return ResourceManager.GetString("DestinationNotFound", resourceCulture);
            }
        }
        
        internal static string DistributeBySeat {
            get {
                return ResourceManager.GetString("DistributeBySeat", resourceCulture);
            }
        }
        
        internal static string Done {
            get {
                return ResourceManager.GetString("Done", resourceCulture);
            }
        }
        
        internal static string EachPrice {
            get {
                return ResourceManager.GetString("EachPrice", resourceCulture);
            }
        }
        
        internal static string EmployeeDoesNotHaveValidBank {
            get {
                return ResourceManager.GetString("EmployeeDoesNotHaveValidBank", resourceCulture);
            }
        }
        
        internal static string EnterAmount {
            get {
                return ResourceManager.GetString("EnterAmount", resourceCulture);
            }
        }
        
        internal static string EnterQuantity {
            get {
                return ResourceManager.GetString("EnterQuantity", resourceCulture);
            }
        }
        
        internal static string EnterStartingBank {
            get {
                return ResourceManager.GetString("EnterStartingBank", resourceCulture);
            }
        }
        
        internal static string EnterTaxID {
            get {
                return ResourceManager.GetString("EnterTaxID", resourceCulture);
            }
        }
        
        internal static string ErrorInitializingCashDrawer {
            get {
                return ResourceManager.GetString("ErrorInitializingCashDrawer", resourceCulture);
            }
        }
        
        internal static string ErrorPrintingOrder {
            get {
                return ResourceManager.GetString("ErrorPrintingOrder", resourceCulture);
            }
        }
        
        internal static string Exempt {
            get {
                return ResourceManager.GetString("Exempt", resourceCulture);
            }
        }
        
        internal static string HidePrices {
            get {
                return ResourceManager.GetString("HidePrices", resourceCulture);
            }
        }
        
        internal static string InvalidCashDrawer {
            get {
                return ResourceManager.GetString("InvalidCashDrawer", resourceCulture);
            }
        }
        
        internal static string InvalidEmployee {
            get {
                return ResourceManager.GetString("InvalidEmployee", resourceCulture);
            }
        }
        
        internal static string InvalidModifierCode {
            get {
                return ResourceManager.GetString("InvalidModifierCode", resourceCulture);
            }
        }
        
        internal static string InvalidScreenId {
            get {
                return ResourceManager.GetString("InvalidScreenId", resourceCulture);
            }
        }
        
        internal static string InvalidTender {
            get {
                return ResourceManager.GetString("InvalidTender", resourceCulture);
            }
        }
        
        internal static string IsAlreadySeated {
            get {
                return ResourceManager.GetString("IsAlreadySeated", resourceCulture);
            }
        }
        
        internal static string IsAlreadySent {
            get {
                return ResourceManager.GetString("IsAlreadySent", resourceCulture);
            }
        }
        
        internal static string Item {
            get {
                return ResourceManager.GetString("Item", resourceCulture);
            }
        }
        
        internal static string ItemHasAlreadyBeenSent {
            get {
                return ResourceManager.GetString("ItemHasAlreadyBeenSent", resourceCulture);
            }
        }
        
        internal static string ItemMessage {
            get {
                return ResourceManager.GetString("ItemMessage", resourceCulture);
            }
        }
        
        internal static string ItemName {
            get {
                return ResourceManager.GetString("ItemName", resourceCulture);
            }
        }
        
        internal static string ItemNotFound {
            get {
                return ResourceManager.GetString("ItemNotFound", resourceCulture);
            }
        }
        
        internal static string ItemNotFoundOnOrder {
            get {
                return ResourceManager.GetString("ItemNotFoundOnOrder", resourceCulture);
            }
        }

        internal static string Items {
            get {
                return ResourceManager.GetString("Items", resourceCulture);
            }
        }
        
        internal static string Message {
            get {
                return ResourceManager.GetString("Message", resourceCulture);
            }
        }
        
        internal static string MinutesToDelay {
            get {
                return ResourceManager.GetString("MinutesToDelay", resourceCulture);
            }
        }
        
        internal static string ModifierInvalidForItem {
            get {
                return ResourceManager.GetString("ModifierInvalidForItem", resourceCulture);
            }
        }
        
        internal static string ModifierNotFoundOnOrder {
            get {
                return ResourceManager.GetString("ModifierNotFoundOnOrder", resourceCulture);
            }
        }
        
        internal static string MoveItems {
            get {
                return ResourceManager.GetString("MoveItems", resourceCulture);
            }
        }
        
        internal static string NetworkChangedConnected {
            get {
                return ResourceManager.GetString("NetworkChangedConnected", resourceCulture);
            }
        }
        
        internal static string NetworkChangedDisconnected {
            get {
                return ResourceManager.GetString("NetworkChangedDisconnected", resourceCulture);
            }
        }
        
        internal static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        
        internal static string NewOrder {
            get {
                return ResourceManager.GetString("NewOrder", resourceCulture);
            }
        }
        
        internal static string NewParty {
            get {
                return ResourceManager.GetString("NewParty", resourceCulture);
            }
        }
        
        internal static string NoBalanceDue {
            get {
                return ResourceManager.GetString("NoBalanceDue", resourceCulture);
            }
        }
        
        internal static string NoCashDrawersAvailable {
            get {
                return ResourceManager.GetString("NoCashDrawersAvailable", resourceCulture);
            }
        }
        
        internal static string NoCurrentOrderCreate {
            get {
                return ResourceManager.GetString("NoCurrentOrderCreate", resourceCulture);
            }
        }
        
        internal static string NoCurrentTable {
            get {
                return ResourceManager.GetString("NoCurrentTable", resourceCulture);
            }
        }
        
        internal static string NoItemsSelected {
            get {
                return ResourceManager.GetString("NoItemsSelected", resourceCulture);
            }
        }
        
        internal static string NoItemsToHold {
            get {
                return ResourceManager.GetString("NoItemsToHold", resourceCulture);
            }
        }
        
        internal static string NoOpenOrdersOnParty {
            get {
                return ResourceManager.GetString("NoOpenOrdersOnParty", resourceCulture);
            }
        }
        
        internal static string NoTablesAvailable {
            get {
                return ResourceManager.GetString("NoTablesAvailable", resourceCulture);
            }
        }
        
        internal static string NotValidStartingBank {
            get {
                return ResourceManager.GetString("NotValidStartingBank", resourceCulture);
            }
        }
        
        internal static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        internal static string Optional {
            get {
                return ResourceManager.GetString("Optional", resourceCulture);
            }
        }
        
        internal static string Order {
            get {
                return ResourceManager.GetString("Order", resourceCulture);
            }
        }
        
        internal static string OrderAlreadyOpen {
            get {
                return ResourceManager.GetString("OrderAlreadyOpen", resourceCulture);
            }
        }
        
        internal static string OrderHasABalanceDue {
            get {
                return ResourceManager.GetString("OrderHasABalanceDue", resourceCulture);
            }
        }
        
        internal static string OrderIsAlreadyClosed {
            get {
                return ResourceManager.GetString("OrderIsAlreadyClosed", resourceCulture);
            }
        }
        
        internal static string OrderIsClosed {
            get {
                return ResourceManager.GetString("OrderIsClosed", resourceCulture);
            }
        }

        internal static string OrderNotQualifiedForSurcharge {
            get {
                return ResourceManager.GetString("OrderNotQualifiedForSurcharge", resourceCulture);
            }
        }
        
        internal static string PartyIsAlreadyClosed {
            get {
                return ResourceManager.GetString("PartyIsAlreadyClosed", resourceCulture);
            }
        }
        
        internal static string PartyName {
            get {
                return ResourceManager.GetString("PartyName", resourceCulture);
            }
        }
        
        internal static string PaymentNotFound {
            get {
                return ResourceManager.GetString("PaymentNotFound", resourceCulture);
            }
        }

        internal static string PleaseChooseOne {
            get {
                return ResourceManager.GetString("PleaseChooseOne", resourceCulture);
            }
        }

        internal static string PleaseSelectAtLeast {
            get {
                return ResourceManager.GetString("PleaseSelectAtLeast", resourceCulture);
            }
        }

        internal static string RefundReasonNotFound {
            get {
                return ResourceManager.GetString("RefundReasonNotFound", resourceCulture);
            }
        }

        internal static string Remaining {
            get {
                return ResourceManager.GetString("Remaining", resourceCulture);
            }
        }

        internal static string Schedule {
            get {
                return ResourceManager.GetString("Schedule", resourceCulture);
            }
        }

        internal static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
        
        internal static string SearchItems {
            get {
                return ResourceManager.GetString("SearchItems", resourceCulture);
            }
        }
        
        internal static string SearchMenu {
            get {
                return ResourceManager.GetString("SearchMenu", resourceCulture);
            }
        }
        
        internal static string SearchQueue {
            get {
                return ResourceManager.GetString("SearchQueue", resourceCulture);
            }
        }
        
        internal static string Seats {
            get {
                return ResourceManager.GetString("Seats", resourceCulture);
            }
        }
        
        internal static string SelectACashDrawer {
            get {
                return ResourceManager.GetString("SelectACashDrawer", resourceCulture);
            }
        }
        
        internal static string SelectACourse {
            get {
                return ResourceManager.GetString("SelectACourse", resourceCulture);
            }
        }
        
        internal static string SelectADestination {
            get {
                return ResourceManager.GetString("SelectADestination", resourceCulture);
            }
        }
        
        internal static string SelectASeat {
            get {
                return ResourceManager.GetString("SelectASeat", resourceCulture);
            }
        }
        
        internal static string SelectASurcharge {
            get {
                return ResourceManager.GetString("SelectASurcharge", resourceCulture);
            }
        }
        
        internal static string SelectOnlyOneItem {
            get {
                return ResourceManager.GetString("SelectOnlyOneItem", resourceCulture);
            }
        }
        
        internal static string SelectOnlyOneModifier {
            get {
                return ResourceManager.GetString("SelectOnlyOneModifier", resourceCulture);
            }
        }

        internal static string SelectOption {
            get {
                return ResourceManager.GetString("SelectOption", resourceCulture);
            }
        }
        
        internal static string SelectRefundReason {
            get {
                return ResourceManager.GetString("SelectRefundReason", resourceCulture);
            }
        }
        
        internal static string SentItemsCannotBeDeleted {
            get {
                return ResourceManager.GetString("SentItemsCannotBeDeleted", resourceCulture);
            }
        }
        
        internal static string SentOrdersCannotBeSetRefundOrder {
            get {
                return ResourceManager.GetString("SentOrdersCannotBeSetRefundOrder", resourceCulture);
            }
        }
        
        internal static string SetCourse {
            get {
                return ResourceManager.GetString("SetCourse", resourceCulture);
            }
        }
        
        internal static string SetSeat {
            get {
                return ResourceManager.GetString("SetSeat", resourceCulture);
            }
        }
        
        internal static string ShowPrices {
            get {
                return ResourceManager.GetString("ShowPrices", resourceCulture);
            }
        }
        
        internal static string Sold {
            get {
                return ResourceManager.GetString("Sold", resourceCulture);
            }
        }
        
        internal static string Space {
            get {
                return ResourceManager.GetString("Space", resourceCulture);
            }
        }
        
        internal static string Split {
            get {
                return ResourceManager.GetString("Split", resourceCulture);
            }
        }
        
        internal static string SplitBySeat {
            get {
                return ResourceManager.GetString("SplitBySeat", resourceCulture);
            }
        }
        
        internal static string SplitItemCannotBeDeleted {
            get {
                return ResourceManager.GetString("SplitItemCannotBeDeleted", resourceCulture);
            }
        }
        
        internal static string StartsWith {
            get {
                return ResourceManager.GetString("StartsWith", resourceCulture);
            }
        }
        
        internal static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        internal static string SurchargeNotFound {
            get {
                return ResourceManager.GetString("SurchargeNotFound", resourceCulture);
            }
        }
        
        internal static string SurchargeNotFoundOnOrder {
            get {
                return ResourceManager.GetString("SurchargeNotFoundOnOrder", resourceCulture);
            }
        }
        
        internal static string TableAlreadyClosed {
            get {
                return ResourceManager.GetString("TableAlreadyClosed", resourceCulture);
            }
        }
        
        internal static string TableHasOpenOrders {
            get {
                return ResourceManager.GetString("TableHasOpenOrders", resourceCulture);
            }
        }
        
        internal static string TryAgain {
            get {
                return ResourceManager.GetString("TryAgain", resourceCulture);
            }
        }

        internal static string XofY {
            get {
                return ResourceManager.GetString("XofY", resourceCulture);
            }
        }
    }
}
}
