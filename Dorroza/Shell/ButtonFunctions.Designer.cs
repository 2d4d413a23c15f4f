namespace Dorroza.Shell {
    partial class Resources {
        /// <summary>
        /// The ButtonFunctions strings. Declared from their callers: the strings they use.
        /// </summary>
        internal class ButtonFunctions {

            private static global::System.Resources.ResourceManager resourceMan;

            private static global::System.Globalization.CultureInfo resourceCulture;

            internal static global::System.Resources.ResourceManager ResourceManager {
                get {
                    if (object.ReferenceEquals(resourceMan, null)) {
                        resourceMan = new global::System.Resources.ResourceManager("Dorroza.Shell.Resources.ButtonFunctions", typeof(ButtonFunctions).Assembly);
                    }
                    return resourceMan;
                }
            }

            internal static string AlreadyClockedInAs {
                get {
                    return ResourceManager.GetString("AlreadyClockedInAs", resourceCulture);
                }
            }

            internal static string AlreadyOnBreak {
                get {
                    return ResourceManager.GetString("AlreadyOnBreak", resourceCulture);
                }
            }

            internal static string AmountDue {
                get {
                    return ResourceManager.GetString("AmountDue", resourceCulture);
                }
            }

            internal static string BankStarted {
                get {
                    return ResourceManager.GetString("BankStarted", resourceCulture);
                }
            }

            internal static string ButtonFunctionHandlerNotFound {
                get {
                    return ResourceManager.GetString("ButtonFunctionHandlerNotFound", resourceCulture);
                }
            }

            internal static string CanOnlyCombineSplitItems {
                get {
                    return ResourceManager.GetString("CanOnlyCombineSplitItems", resourceCulture);
                }
            }

            internal static string CanOnlyRecombineOneItemAtATime {
                get {
                    return ResourceManager.GetString("CanOnlyRecombineOneItemAtATime", resourceCulture);
                }
            }

            internal static string CanOnlySplitOneItemAtATime {
                get {
                    return ResourceManager.GetString("CanOnlySplitOneItemAtATime", resourceCulture);
                }
            }

            internal static string CanOnlySplitSentItems {
                get {
                    return ResourceManager.GetString("CanOnlySplitSentItems", resourceCulture);
                }
            }

            internal static string CanOnlySplitTwoOrMoreParts {
                get {
                    return ResourceManager.GetString("CanOnlySplitTwoOrMoreParts", resourceCulture);
                }
            }

            internal static string CannotRecombineItemsOnAClosedOrder {
                get {
                    return ResourceManager.GetString("CannotRecombineItemsOnAClosedOrder", resourceCulture);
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

            internal static string CannotSplitIfAlreadySplit {
                get {
                    return ResourceManager.GetString("CannotSplitIfAlreadySplit", resourceCulture);
                }
            }

            internal static string CannotSplitVoidedItems {
                get {
                    return ResourceManager.GetString("CannotSplitVoidedItems", resourceCulture);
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

            internal static string EmployeeDoesNotHaveBank {
                get {
                    return ResourceManager.GetString("EmployeeDoesNotHaveBank", resourceCulture);
                }
            }

            internal static string EnterAmount {
                get {
                    return ResourceManager.GetString("EnterAmount", resourceCulture);
                }
            }

            internal static string EnterPinCode {
                get {
                    return ResourceManager.GetString("EnterPinCode", resourceCulture);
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

            internal static string InvalidCashDrawer {
                get {
                    return ResourceManager.GetString("InvalidCashDrawer", resourceCulture);
                }
            }

            internal static string InvalidDestination {
                get {
                    return ResourceManager.GetString("InvalidDestination", resourceCulture);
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

            internal static string ItemHasAlreadyBeenSent {
                get {
                    return ResourceManager.GetString("ItemHasAlreadyBeenSent", resourceCulture);
                }
            }

            internal static string ItemInsufficientQuantityRemaining {
                get {
                    return ResourceManager.GetString("ItemInsufficientQuantityRemaining", resourceCulture);
                }
            }

            internal static string ItemIsUnavailable {
                get {
                    return ResourceManager.GetString("ItemIsUnavailable", resourceCulture);
                }
            }

            internal static string ItemMessage {
                get {
                    return ResourceManager.GetString("ItemMessage", resourceCulture);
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

            internal static string NoCurrentOrder {
                get {
                    return ResourceManager.GetString("NoCurrentOrder", resourceCulture);
                }
            }

            internal static string NoCurrentOrderCreate {
                get {
                    return ResourceManager.GetString("NoCurrentOrderCreate", resourceCulture);
                }
            }

            internal static string NoCurrentParty {
                get {
                    return ResourceManager.GetString("NoCurrentParty", resourceCulture);
                }
            }

            internal static string NoCurrentTable {
                get {
                    return ResourceManager.GetString("NoCurrentTable", resourceCulture);
                }
            }

            internal static string NoDefaultCashTender {
                get {
                    return ResourceManager.GetString("NoDefaultCashTender", resourceCulture);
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

            internal static string NoQueue {
                get {
                    return ResourceManager.GetString("NoQueue", resourceCulture);
                }
            }

            internal static string NoSeat {
                get {
                    return ResourceManager.GetString("NoSeat", resourceCulture);
                }
            }

            internal static string NoTablesAvailable {
                get {
                    return ResourceManager.GetString("NoTablesAvailable", resourceCulture);
                }
            }

            internal static string NotOnBreak {
                get {
                    return ResourceManager.GetString("NotOnBreak", resourceCulture);
                }
            }

            internal static string NotValidStartingBank {
                get {
                    return ResourceManager.GetString("NotValidStartingBank", resourceCulture);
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

            internal static string OrderIsClosed {
                get {
                    return ResourceManager.GetString("OrderIsClosed", resourceCulture);
                }
            }

            internal static string OrderIsEmpty {
                get {
                    return ResourceManager.GetString("OrderIsEmpty", resourceCulture);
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

            internal static string QueueNotFound {
                get {
                    return ResourceManager.GetString("QueueNotFound", resourceCulture);
                }
            }

            internal static string Seat {
                get {
                    return ResourceManager.GetString("Seat", resourceCulture);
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

            internal static string SelectAJob {
                get {
                    return ResourceManager.GetString("SelectAJob", resourceCulture);
                }
            }

            internal static string SelectAQueue {
                get {
                    return ResourceManager.GetString("SelectAQueue", resourceCulture);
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

            internal static string SelectATable {
                get {
                    return ResourceManager.GetString("SelectATable", resourceCulture);
                }
            }

            internal static string SelectATender {
                get {
                    return ResourceManager.GetString("SelectATender", resourceCulture);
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

            internal static string SelectRefundReason {
                get {
                    return ResourceManager.GetString("SelectRefundReason", resourceCulture);
                }
            }

            internal static string SelectVoidReason {
                get {
                    return ResourceManager.GetString("SelectVoidReason", resourceCulture);
                }
            }

            internal static string SentOrdersCannotBeSetRefundOrder {
                get {
                    return ResourceManager.GetString("SentOrdersCannotBeSetRefundOrder", resourceCulture);
                }
            }

            internal static string SplitIntoHowManyParts {
                get {
                    return ResourceManager.GetString("SplitIntoHowManyParts", resourceCulture);
                }
            }

            internal static string SplitItemCannotBeDeleted {
                get {
                    return ResourceManager.GetString("SplitItemCannotBeDeleted", resourceCulture);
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

            internal static string TenderIsInactive {
                get {
                    return ResourceManager.GetString("TenderIsInactive", resourceCulture);
                }
            }

            internal static string YouAlreadyHaveBank {
                get {
                    return ResourceManager.GetString("YouAlreadyHaveBank", resourceCulture);
                }
            }
        }
    }
}
