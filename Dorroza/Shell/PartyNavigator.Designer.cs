namespace Dorroza.Shell {
    partial class Resources {
        /// <summary>
        /// The party navigator's strings. Declared from their callers: the strings they use.
        /// </summary>
        internal class PartyNavigator {

            private static global::System.Resources.ResourceManager resourceMan;

            private static global::System.Globalization.CultureInfo resourceCulture;

            internal static global::System.Resources.ResourceManager ResourceManager {
                get {
                    if (object.ReferenceEquals(resourceMan, null)) {
                        resourceMan = new global::System.Resources.ResourceManager("Dorroza.Shell.Resources.PartyNavigator", typeof(PartyNavigator).Assembly);
                    }
                    return resourceMan;
                }
            }

            internal static string AddOrder {
                get {
                    return ResourceManager.GetString("AddOrder", resourceCulture);
                }
            }

            internal static string AddTip {
                get {
                    return ResourceManager.GetString("AddTip", resourceCulture);
                }
            }

            internal static string AdjustPayment {
                get {
                    return ResourceManager.GetString("AdjustPayment", resourceCulture);
                }
            }

            internal static string AdjustSurcharge {
                get {
                    return ResourceManager.GetString("AdjustSurcharge", resourceCulture);
                }
            }

            internal static string AnotherRound {
                get {
                    return ResourceManager.GetString("AnotherRound", resourceCulture);
                }
            }

            internal static string AssignTable {
                get {
                    return ResourceManager.GetString("AssignTable", resourceCulture);
                }
            }

            internal static string Balance {
                get {
                    return ResourceManager.GetString("Balance", resourceCulture);
                }
            }

            internal static string Change {
                get {
                    return ResourceManager.GetString("Change", resourceCulture);
                }
            }

            internal static string ChangeQueue {
                get {
                    return ResourceManager.GetString("ChangeQueue", resourceCulture);
                }
            }

            internal static string ChangeTable {
                get {
                    return ResourceManager.GetString("ChangeTable", resourceCulture);
                }
            }

            internal static string Close {
                get {
                    return ResourceManager.GetString("Close", resourceCulture);
                }
            }

            internal static string Closed {
                get {
                    return ResourceManager.GetString("Closed", resourceCulture);
                }
            }

            internal static string Delete {
                get {
                    return ResourceManager.GetString("Delete", resourceCulture);
                }
            }

            internal static string Discount {
                get {
                    return ResourceManager.GetString("Discount", resourceCulture);
                }
            }

            internal static string Done {
                get {
                    return ResourceManager.GetString("Done", resourceCulture);
                }
            }

            internal static string EditName {
                get {
                    return ResourceManager.GetString("EditName", resourceCulture);
                }
            }

            internal static string GroupByCourse {
                get {
                    return ResourceManager.GetString("GroupByCourse", resourceCulture);
                }
            }

            internal static string GroupBySeat {
                get {
                    return ResourceManager.GetString("GroupBySeat", resourceCulture);
                }
            }

            internal static string Hold {
                get {
                    return ResourceManager.GetString("Hold", resourceCulture);
                }
            }

            internal static string Modify {
                get {
                    return ResourceManager.GetString("Modify", resourceCulture);
                }
            }

            internal static string NoCourse {
                get {
                    return ResourceManager.GetString("NoCourse", resourceCulture);
                }
            }

            internal static string NoCurrentParty {
                get {
                    return ResourceManager.GetString("NoCurrentParty", resourceCulture);
                }
            }

            internal static string NoGrouping {
                get {
                    return ResourceManager.GetString("NoGrouping", resourceCulture);
                }
            }

            internal static string NoOpenParties {
                get {
                    return ResourceManager.GetString("NoOpenParties", resourceCulture);
                }
            }

            internal static string OrderIsEmpty {
                get {
                    return ResourceManager.GetString("OrderIsEmpty", resourceCulture);
                }
            }

            internal static string OrderXofY {
                get {
                    return ResourceManager.GetString("OrderXofY", resourceCulture);
                }
            }

            internal static string Orders {
                get {
                    return ResourceManager.GetString("Orders", resourceCulture);
                }
            }

            internal static string Pay {
                get {
                    return ResourceManager.GetString("Pay", resourceCulture);
                }
            }

            internal static string Print {
                get {
                    return ResourceManager.GetString("Print", resourceCulture);
                }
            }

            internal static string PrintAll {
                get {
                    return ResourceManager.GetString("PrintAll", resourceCulture);
                }
            }

            internal static string Refund {
                get {
                    return ResourceManager.GetString("Refund", resourceCulture);
                }
            }

            internal static string Release {
                get {
                    return ResourceManager.GetString("Release", resourceCulture);
                }
            }

            internal static string Reopen {
                get {
                    return ResourceManager.GetString("Reopen", resourceCulture);
                }
            }

            internal static string Repeat {
                get {
                    return ResourceManager.GetString("Repeat", resourceCulture);
                }
            }

            internal static string Seat {
                get {
                    return ResourceManager.GetString("Seat", resourceCulture);
                }
            }

            internal static string SelectAQueue {
                get {
                    return ResourceManager.GetString("SelectAQueue", resourceCulture);
                }
            }

            internal static string Send {
                get {
                    return ResourceManager.GetString("Send", resourceCulture);
                }
            }

            internal static string SendAll {
                get {
                    return ResourceManager.GetString("SendAll", resourceCulture);
                }
            }

            internal static string SetGuestCount {
                get {
                    return ResourceManager.GetString("SetGuestCount", resourceCulture);
                }
            }

            internal static string SetMessage {
                get {
                    return ResourceManager.GetString("SetMessage", resourceCulture);
                }
            }

            internal static string SplitItem {
                get {
                    return ResourceManager.GetString("SplitItem", resourceCulture);
                }
            }

            internal static string SplitOrder {
                get {
                    return ResourceManager.GetString("SplitOrder", resourceCulture);
                }
            }

            internal static string Subtotal {
                get {
                    return ResourceManager.GetString("Subtotal", resourceCulture);
                }
            }

            internal static string Table {
                get {
                    return ResourceManager.GetString("Table", resourceCulture);
                }
            }

            internal static string Tax {
                get {
                    return ResourceManager.GetString("Tax", resourceCulture);
                }
            }

            internal static string TaxExempt {
                get {
                    return ResourceManager.GetString("TaxExempt", resourceCulture);
                }
            }

            internal static string Total {
                get {
                    return ResourceManager.GetString("Total", resourceCulture);
                }
            }

            internal static string TransferOwnership {
                get {
                    return ResourceManager.GetString("TransferOwnership", resourceCulture);
                }
            }
        }
    }
}
