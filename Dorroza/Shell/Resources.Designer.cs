namespace Dorroza.Shell {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal partial class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dorroza.Shell.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activate.
        /// </summary>
        internal static string Activate {
            get {
                return ResourceManager.GetString("Activate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add ready items.
        /// </summary>
        internal static string AddReadyItems {
            get {
                return ResourceManager.GetString("AddReadyItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Administration.
        /// </summary>
        internal static string Admin {
            get {
                return ResourceManager.GetString("Admin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Administration mode activated..
        /// </summary>
        internal static string AdministrationModeActivated {
            get {
                return ResourceManager.GetString("AdministrationModeActivated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Advance order details.
        /// </summary>
        internal static string AdvanceOrderDetails {
            get {
                return ResourceManager.GetString("AdvanceOrderDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        internal static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All destinations.
        /// </summary>
        internal static string AllDestinations {
            get {
                return ResourceManager.GetString("AllDestinations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All items finished.
        /// </summary>
        internal static string AllItemsFinished {
            get {
                return ResourceManager.GetString("AllItemsFinished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All items must be approved before the order can be finished..
        /// </summary>
        internal static string AllItemsMustBeApproved {
            get {
                return ResourceManager.GetString("AllItemsMustBeApproved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Approved.
        /// </summary>
        internal static string Approved {
            get {
                return ResourceManager.GetString("Approved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto released.
        /// </summary>
        internal static string AutoReleased {
            get {
                return ResourceManager.GetString("AutoReleased", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automation enabled.
        /// </summary>
        internal static string AutomationEnabled {
            get {
                return ResourceManager.GetString("AutomationEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backlog.
        /// </summary>
        internal static string Backlog {
            get {
                return ResourceManager.GetString("Backlog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel item.
        /// </summary>
        internal static string CancelItem {
            get {
                return ResourceManager.GetString("CancelItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel order.
        /// </summary>
        internal static string CancelOrder {
            get {
                return ResourceManager.GetString("CancelOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Canceled.
        /// </summary>
        internal static string Canceled {
            get {
                return ResourceManager.GetString("Canceled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancelled.
        /// </summary>
        internal static string Cancelled {
            get {
                return ResourceManager.GetString("Cancelled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The item cannot be rejected: the station is closed..
        /// </summary>
        internal static string CannotRejectItemStationClosed {
            get {
                return ResourceManager.GetString("CannotRejectItemStationClosed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The order is finished and cannot be undone..
        /// </summary>
        internal static string CannotUndoOrderFinished {
            get {
                return ResourceManager.GetString("CannotUndoOrderFinished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Capacity.
        /// </summary>
        internal static string Capacity {
            get {
                return ResourceManager.GetString("Capacity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Changed.
        /// </summary>
        internal static string Changed {
            get {
                return ResourceManager.GetString("Changed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel.
        /// </summary>
        internal static string Channel {
            get {
                return ResourceManager.GetString("Channel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose the station to reroute orders to.
        /// </summary>
        internal static string ChooseRerouteStation {
            get {
                return ResourceManager.GetString("ChooseRerouteStation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear.
        /// </summary>
        internal static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The device registration could not be cleared on the server. Check the connect....
        /// </summary>
        internal static string ClearServerRegistrationFailed {
            get {
                return ResourceManager.GetString("ClearServerRegistrationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        internal static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close station.
        /// </summary>
        internal static string CloseStation {
            get {
                return ResourceManager.GetString("CloseStation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close station &lt;b&gt;{0}&lt;/b&gt;?.
        /// </summary>
        internal static string CloseStationMessage {
            get {
                return ResourceManager.GetString("CloseStationMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The configuration has changed. Restart the application to apply it?.
        /// </summary>
        internal static string ConfigChangedRestart {
            get {
                return ResourceManager.GetString("ConfigChangedRestart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configuration.
        /// </summary>
        internal static string Configuration {
            get {
                return ResourceManager.GetString("Configuration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel this item?.
        /// </summary>
        internal static string ConfirmCancelItem {
            get {
                return ResourceManager.GetString("ConfirmCancelItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel this order?.
        /// </summary>
        internal static string ConfirmCancelOrder {
            get {
                return ResourceManager.GetString("ConfirmCancelOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This order has unfinished items. Finish it anyway?.
        /// </summary>
        internal static string ConfirmFinishOrderWithUnfinishedItems {
            get {
                return ResourceManager.GetString("ConfirmFinishOrderWithUnfinishedItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This order has not been made yet. Fulfill it anyway?.
        /// </summary>
        internal static string ConfirmFulfillUnMadeOrder {
            get {
                return ResourceManager.GetString("ConfirmFulfillUnMadeOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This order has not been made yet. Mark it ready anyway?.
        /// </summary>
        internal static string ConfirmReadyUnMadeOrder {
            get {
                return ResourceManager.GetString("ConfirmReadyUnMadeOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Release this order now?.
        /// </summary>
        internal static string ConfirmReleaseOrder {
            get {
                return ResourceManager.GetString("ConfirmReleaseOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Created.
        /// </summary>
        internal static string Created {
            get {
                return ResourceManager.GetString("Created", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Critical.
        /// </summary>
        internal static string Critical {
            get {
                return ResourceManager.GetString("Critical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default.
        /// </summary>
        internal static string Default {
            get {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Destination.
        /// </summary>
        internal static string Destination {
            get {
                return ResourceManager.GetString("Destination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Details.
        /// </summary>
        internal static string Details {
            get {
                return ResourceManager.GetString("Details", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device activation.
        /// </summary>
        internal static string DeviceActivation {
            get {
                return ResourceManager.GetString("DeviceActivation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device deleted.
        /// </summary>
        internal static string DeviceDeleted {
            get {
                return ResourceManager.GetString("DeviceDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device disabled.
        /// </summary>
        internal static string DeviceDisabled {
            get {
                return ResourceManager.GetString("DeviceDisabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device invalid.
        /// </summary>
        internal static string DeviceInvalid {
            get {
                return ResourceManager.GetString("DeviceInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device not found..
        /// </summary>
        internal static string DeviceNotFound {
            get {
                return ResourceManager.GetString("DeviceNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The diagnostics are already being submitted..
        /// </summary>
        internal static string DiagnosticAlreadySubmitted {
            get {
                return ResourceManager.GetString("DiagnosticAlreadySubmitted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The diagnostics could not be submitted..
        /// </summary>
        internal static string DiagnosticSubmissionFailed {
            get {
                return ResourceManager.GetString("DiagnosticSubmissionFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duration.
        /// </summary>
        internal static string Duration {
            get {
                return ResourceManager.GetString("Duration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Early.
        /// </summary>
        internal static string Early {
            get {
                return ResourceManager.GetString("Early", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Early threshold.
        /// </summary>
        internal static string EarlyThreshold {
            get {
                return ResourceManager.GetString("EarlyThreshold", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit configuration.
        /// </summary>
        internal static string EditConfiguration {
            get {
                return ResourceManager.GetString("EditConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Employee.
        /// </summary>
        internal static string Employee {
            get {
                return ResourceManager.GetString("Employee", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable.
        /// </summary>
        internal static string Enable {
            get {
                return ResourceManager.GetString("Enable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error loading.
        /// </summary>
        internal static string ErrorLoading {
            get {
                return ResourceManager.GetString("ErrorLoading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excluded from timing.
        /// </summary>
        internal static string ExcludedFromTiming {
            get {
                return ResourceManager.GetString("ExcludedFromTiming", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exit.
        /// </summary>
        internal static string Exit {
            get {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expected.
        /// </summary>
        internal static string Expected {
            get {
                return ResourceManager.GetString("Expected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expected finish.
        /// </summary>
        internal static string ExpectedFinish {
            get {
                return ResourceManager.GetString("ExpectedFinish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expected release.
        /// </summary>
        internal static string ExpectedRelease {
            get {
                return ResourceManager.GetString("ExpectedRelease", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expected start.
        /// </summary>
        internal static string ExpectedStart {
            get {
                return ResourceManager.GetString("ExpectedStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expo station.
        /// </summary>
        internal static string ExpoStation {
            get {
                return ResourceManager.GetString("ExpoStation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finish.
        /// </summary>
        internal static string Finish {
            get {
                return ResourceManager.GetString("Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finish all.
        /// </summary>
        internal static string FinishAll {
            get {
                return ResourceManager.GetString("FinishAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finish all orders at this station?.
        /// </summary>
        internal static string FinishAllOrdersConfirm {
            get {
                return ResourceManager.GetString("FinishAllOrdersConfirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finish order.
        /// </summary>
        internal static string FinishOrder {
            get {
                return ResourceManager.GetString("FinishOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finished.
        /// </summary>
        internal static string Finished {
            get {
                return ResourceManager.GetString("Finished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finished items.
        /// </summary>
        internal static string FinishedItems {
            get {
                return ResourceManager.GetString("FinishedItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finished orders.
        /// </summary>
        internal static string FinishedOrders {
            get {
                return ResourceManager.GetString("FinishedOrders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finishing all orders.
        /// </summary>
        internal static string FinishingAllOrders {
            get {
                return ResourceManager.GetString("FinishingAllOrders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fulfilled.
        /// </summary>
        internal static string Fulfilled {
            get {
                return ResourceManager.GetString("Fulfilled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fulfilled orders.
        /// </summary>
        internal static string FulfilledOrders {
            get {
                return ResourceManager.GetString("FulfilledOrders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fulfilled time.
        /// </summary>
        internal static string FulfilledTime {
            get {
                return ResourceManager.GetString("FulfilledTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hide.
        /// </summary>
        internal static string Hide {
            get {
                return ResourceManager.GetString("Hide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ID.
        /// </summary>
        internal static string Id {
            get {
                return ResourceManager.GetString("Id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ignored.
        /// </summary>
        internal static string Ignored {
            get {
                return ResourceManager.GetString("Ignored", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In progress.
        /// </summary>
        internal static string InProgress {
            get {
                return ResourceManager.GetString("InProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In progress items.
        /// </summary>
        internal static string InProgressItems {
            get {
                return ResourceManager.GetString("InProgressItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Initial expected finish.
        /// </summary>
        internal static string InitialExpectedFinish {
            get {
                return ResourceManager.GetString("InitialExpectedFinish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Initializing the UI.
        /// </summary>
        internal static string InitializingUI {
            get {
                return ResourceManager.GetString("InitializingUI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Install upgrade.
        /// </summary>
        internal static string InstallUpgrade {
            get {
                return ResourceManager.GetString("InstallUpgrade", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Integration order ID.
        /// </summary>
        internal static string IntegrationOrderId {
            get {
                return ResourceManager.GetString("IntegrationOrderId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid code..
        /// </summary>
        internal static string InvalidCode {
            get {
                return ResourceManager.GetString("InvalidCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This code cannot be used at this station..
        /// </summary>
        internal static string InvalidCodeStation {
            get {
                return ResourceManager.GetString("InvalidCodeStation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item.
        /// </summary>
        internal static string Item {
            get {
                return ResourceManager.GetString("Item", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item already approved..
        /// </summary>
        internal static string ItemAlreadyApproved {
            get {
                return ResourceManager.GetString("ItemAlreadyApproved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item already finished..
        /// </summary>
        internal static string ItemAlreadyFinished {
            get {
                return ResourceManager.GetString("ItemAlreadyFinished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item approved.
        /// </summary>
        internal static string ItemApproved {
            get {
                return ResourceManager.GetString("ItemApproved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item cancelled.
        /// </summary>
        internal static string ItemCancelled {
            get {
                return ResourceManager.GetString("ItemCancelled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item finished.
        /// </summary>
        internal static string ItemFinished {
            get {
                return ResourceManager.GetString("ItemFinished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This item is on station {0}..
        /// </summary>
        internal static string ItemIsOnStation {
            get {
                return ResourceManager.GetString("ItemIsOnStation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item not found..
        /// </summary>
        internal static string ItemNotFound {
            get {
                return ResourceManager.GetString("ItemNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item not started..
        /// </summary>
        internal static string ItemNotStarted {
            get {
                return ResourceManager.GetString("ItemNotStarted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An item was rejected by {0}..
        /// </summary>
        internal static string ItemRejectedMessage {
            get {
                return ResourceManager.GetString("ItemRejectedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Items.
        /// </summary>
        internal static string Items {
            get {
                return ResourceManager.GetString("Items", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Late.
        /// </summary>
        internal static string Late {
            get {
                return ResourceManager.GetString("Late", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Late threshold.
        /// </summary>
        internal static string LateThreshold {
            get {
                return ResourceManager.GetString("LateThreshold", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt; 1 min.
        /// </summary>
        internal static string LessThanAMin {
            get {
                return ResourceManager.GetString("LessThanAMin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading.
        /// </summary>
        internal static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The log file is too big to show..
        /// </summary>
        internal static string LogFileTooBig {
            get {
                return ResourceManager.GetString("LogFileTooBig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logs.
        /// </summary>
        internal static string Logs {
            get {
                return ResourceManager.GetString("Logs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The logs were uploaded..
        /// </summary>
        internal static string LogsUploadedSuccessfully {
            get {
                return ResourceManager.GetString("LogsUploadedSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make.
        /// </summary>
        internal static string Make {
            get {
                return ResourceManager.GetString("Make", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manually released.
        /// </summary>
        internal static string ManuallyReleased {
            get {
                return ResourceManager.GetString("ManuallyReleased", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to min.
        /// </summary>
        internal static string Min {
            get {
                return ResourceManager.GetString("Min", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network connected..
        /// </summary>
        internal static string NetworkChangedConnected {
            get {
                return ResourceManager.GetString("NetworkChangedConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network disconnected..
        /// </summary>
        internal static string NetworkChangedDisconnected {
            get {
                return ResourceManager.GetString("NetworkChangedDisconnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version {0} must be installed to continue..
        /// </summary>
        internal static string NewVersionMustBeInstalled {
            get {
                return ResourceManager.GetString("NewVersionMustBeInstalled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next item.
        /// </summary>
        internal static string NextItem {
            get {
                return ResourceManager.GetString("NextItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        internal static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No activation code was generated..
        /// </summary>
        internal static string NoActivationCodeGenerated {
            get {
                return ResourceManager.GetString("NoActivationCodeGenerated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No available printers..
        /// </summary>
        internal static string NoAvailablePrinters {
            get {
                return ResourceManager.GetString("NoAvailablePrinters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No available stations..
        /// </summary>
        internal static string NoAvailableStations {
            get {
                return ResourceManager.GetString("NoAvailableStations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No finished items..
        /// </summary>
        internal static string NoFinishedItems {
            get {
                return ResourceManager.GetString("NoFinishedItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No finished orders..
        /// </summary>
        internal static string NoFinishedOrders {
            get {
                return ResourceManager.GetString("NoFinishedOrders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No in progress items..
        /// </summary>
        internal static string NoInProgressItems {
            get {
                return ResourceManager.GetString("NoInProgressItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No items started..
        /// </summary>
        internal static string NoItemsStarted {
            get {
                return ResourceManager.GetString("NoItemsStarted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No items to start..
        /// </summary>
        internal static string NoItemsToStart {
            get {
                return ResourceManager.GetString("NoItemsToStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No matching finished items..
        /// </summary>
        internal static string NoMatchingFinishedItems {
            get {
                return ResourceManager.GetString("NoMatchingFinishedItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No matching finished orders..
        /// </summary>
        internal static string NoMatchingFinishedOrders {
            get {
                return ResourceManager.GetString("NoMatchingFinishedOrders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No matching in progress items..
        /// </summary>
        internal static string NoMatchingInProgressItems {
            get {
                return ResourceManager.GetString("NoMatchingInProgressItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No matching pending items..
        /// </summary>
        internal static string NoMatchingPendingItems {
            get {
                return ResourceManager.GetString("NoMatchingPendingItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No matching pending orders..
        /// </summary>
        internal static string NoMatchingPendingOrders {
            get {
                return ResourceManager.GetString("NoMatchingPendingOrders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No matching workflow found..
        /// </summary>
        internal static string NoMatchingWorkflowFound {
            get {
                return ResourceManager.GetString("NoMatchingWorkflowFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No orders.
        /// </summary>
        internal static string NoOrders {
            get {
                return ResourceManager.GetString("NoOrders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No orders in progress..
        /// </summary>
        internal static string NoOrdersInProgress {
            get {
                return ResourceManager.GetString("NoOrdersInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No paper.
        /// </summary>
        internal static string NoPaper {
            get {
                return ResourceManager.GetString("NoPaper", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No pending items..
        /// </summary>
        internal static string NoPendingItems {
            get {
                return ResourceManager.GetString("NoPendingItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No pending orders..
        /// </summary>
        internal static string NoPendingOrders {
            get {
                return ResourceManager.GetString("NoPendingOrders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No station.
        /// </summary>
        internal static string NoStation {
            get {
                return ResourceManager.GetString("NoStation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Non responsive.
        /// </summary>
        internal static string NonResponsive {
            get {
                return ResourceManager.GetString("NonResponsive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        internal static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Normal.
        /// </summary>
        internal static string Normal {
            get {
                return ResourceManager.GetString("Normal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not reachable.
        /// </summary>
        internal static string NotReachable {
            get {
                return ResourceManager.GetString("NotReachable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not set.
        /// </summary>
        internal static string NotSet {
            get {
                return ResourceManager.GetString("NotSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notifications.
        /// </summary>
        internal static string Notifications {
            get {
                return ResourceManager.GetString("Notifications", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        internal static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open station.
        /// </summary>
        internal static string OpenStation {
            get {
                return ResourceManager.GetString("OpenStation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open station &lt;b&gt;{0}&lt;/b&gt;?.
        /// </summary>
        internal static string OpenStationMessage {
            get {
                return ResourceManager.GetString("OpenStationMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order.
        /// </summary>
        internal static string Order {
            get {
                return ResourceManager.GetString("Order", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order already finished..
        /// </summary>
        internal static string OrderAlreadyFinished {
            get {
                return ResourceManager.GetString("OrderAlreadyFinished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order already fulfilled..
        /// </summary>
        internal static string OrderAlreadyFulfilled {
            get {
                return ResourceManager.GetString("OrderAlreadyFulfilled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order already ready..
        /// </summary>
        internal static string OrderAlreadyReady {
            get {
                return ResourceManager.GetString("OrderAlreadyReady", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order cancelled.
        /// </summary>
        internal static string OrderCancelled {
            get {
                return ResourceManager.GetString("OrderCancelled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An order could not be processed..
        /// </summary>
        internal static string OrderFailureMessage {
            get {
                return ResourceManager.GetString("OrderFailureMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order finished.
        /// </summary>
        internal static string OrderFinished {
            get {
                return ResourceManager.GetString("OrderFinished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order found.
        /// </summary>
        internal static string OrderFound {
            get {
                return ResourceManager.GetString("OrderFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order fulfilled.
        /// </summary>
        internal static string OrderFulfilled {
            get {
                return ResourceManager.GetString("OrderFulfilled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order has not been started..
        /// </summary>
        internal static string OrderHasNotBeenStarted {
            get {
                return ResourceManager.GetString("OrderHasNotBeenStarted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order is finished..
        /// </summary>
        internal static string OrderIsFinished {
            get {
                return ResourceManager.GetString("OrderIsFinished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order is fulfilled..
        /// </summary>
        internal static string OrderIsFulfilled {
            get {
                return ResourceManager.GetString("OrderIsFulfilled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order is not at this station..
        /// </summary>
        internal static string OrderIsNotAtThisStation {
            get {
                return ResourceManager.GetString("OrderIsNotAtThisStation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order is not prepared..
        /// </summary>
        internal static string OrderIsNotPrepared {
            get {
                return ResourceManager.GetString("OrderIsNotPrepared", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order is prepared..
        /// </summary>
        internal static string OrderIsPrepared {
            get {
                return ResourceManager.GetString("OrderIsPrepared", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order not finished..
        /// </summary>
        internal static string OrderNotFinished {
            get {
                return ResourceManager.GetString("OrderNotFinished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order not found..
        /// </summary>
        internal static string OrderNotFound {
            get {
                return ResourceManager.GetString("OrderNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order readied.
        /// </summary>
        internal static string OrderReadied {
            get {
                return ResourceManager.GetString("OrderReadied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overdue.
        /// </summary>
        internal static string Overdue {
            get {
                return ResourceManager.GetString("Overdue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Packages.
        /// </summary>
        internal static string Packages {
            get {
                return ResourceManager.GetString("Packages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pending.
        /// </summary>
        internal static string Pending {
            get {
                return ResourceManager.GetString("Pending", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pending items.
        /// </summary>
        internal static string PendingItems {
            get {
                return ResourceManager.GetString("PendingItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pending orders.
        /// </summary>
        internal static string PendingOrders {
            get {
                return ResourceManager.GetString("PendingOrders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phone.
        /// </summary>
        internal static string Phone {
            get {
                return ResourceManager.GetString("Phone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print.
        /// </summary>
        internal static string Print {
            get {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer {0} is not responding..
        /// </summary>
        internal static string PrinterIsNonResponsive {
            get {
                return ResourceManager.GetString("PrinterIsNonResponsive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer {0} is working normally..
        /// </summary>
        internal static string PrinterIsNormal {
            get {
                return ResourceManager.GetString("PrinterIsNormal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer {0} cannot be reached..
        /// </summary>
        internal static string PrinterIsNotReachable {
            get {
                return ResourceManager.GetString("PrinterIsNotReachable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer {0} is out of paper..
        /// </summary>
        internal static string PrinterIsOutOfPaper {
            get {
                return ResourceManager.GetString("PrinterIsOutOfPaper", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer {0} cannot be chosen: the reroute would loop back to this printer..
        /// </summary>
        internal static string PrinterReroutingInfiniteLoop {
            get {
                return ResourceManager.GetString("PrinterReroutingInfiniteLoop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prior period.
        /// </summary>
        internal static string PriorPeriod {
            get {
                return ResourceManager.GetString("PriorPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Priority.
        /// </summary>
        internal static string Priority {
            get {
                return ResourceManager.GetString("Priority", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The profile was applied to printer {0}..
        /// </summary>
        internal static string ProfileAppliedToPrinter {
            get {
                return ResourceManager.GetString("ProfileAppliedToPrinter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Purging the database.
        /// </summary>
        internal static string PurgingDatabase {
            get {
                return ResourceManager.GetString("PurgingDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Purging the local state.
        /// </summary>
        internal static string PurgingLocalState {
            get {
                return ResourceManager.GetString("PurgingLocalState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Queued.
        /// </summary>
        internal static string Queued {
            get {
                return ResourceManager.GetString("Queued", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Queued time.
        /// </summary>
        internal static string QueuedTime {
            get {
                return ResourceManager.GetString("QueuedTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reaction.
        /// </summary>
        internal static string Reaction {
            get {
                return ResourceManager.GetString("Reaction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ready.
        /// </summary>
        internal static string Ready {
            get {
                return ResourceManager.GetString("Ready", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Received time.
        /// </summary>
        internal static string ReceivedTime {
            get {
                return ResourceManager.GetString("ReceivedTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reject.
        /// </summary>
        internal static string Reject {
            get {
                return ResourceManager.GetString("Reject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reject reason.
        /// </summary>
        internal static string RejectReason {
            get {
                return ResourceManager.GetString("RejectReason", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rejected.
        /// </summary>
        internal static string Rejected {
            get {
                return ResourceManager.GetString("Rejected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Release.
        /// </summary>
        internal static string Release {
            get {
                return ResourceManager.GetString("Release", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Released.
        /// </summary>
        internal static string Released {
            get {
                return ResourceManager.GetString("Released", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Releases.
        /// </summary>
        internal static string Releases {
            get {
                return ResourceManager.GetString("Releases", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        internal static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove all.
        /// </summary>
        internal static string RemoveAll {
            get {
                return ResourceManager.GetString("RemoveAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Request new code.
        /// </summary>
        internal static string RequestNewCode {
            get {
                return ResourceManager.GetString("RequestNewCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Requested.
        /// </summary>
        internal static string Requested {
            get {
                return ResourceManager.GetString("Requested", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Requesting a code.
        /// </summary>
        internal static string RequestingCode {
            get {
                return ResourceManager.GetString("RequestingCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset this device? Its local data is deleted and the application restarts..
        /// </summary>
        internal static string ResetDeviceConfirmation {
            get {
                return ResourceManager.GetString("ResetDeviceConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resetting the device.
        /// </summary>
        internal static string ResettingDevice {
            get {
                return ResourceManager.GetString("ResettingDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restart.
        /// </summary>
        internal static string Restart {
            get {
                return ResourceManager.GetString("Restart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restarting.
        /// </summary>
        internal static string Restarting {
            get {
                return ResourceManager.GetString("Restarting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rush.
        /// </summary>
        internal static string Rush {
            get {
                return ResourceManager.GetString("Rush", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        internal static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scheduled.
        /// </summary>
        internal static string Scheduled {
            get {
                return ResourceManager.GetString("Scheduled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search.
        /// </summary>
        internal static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show items.
        /// </summary>
        internal static string ShowItems {
            get {
                return ResourceManager.GetString("ShowItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show ready orders.
        /// </summary>
        internal static string ShowReadyOrders {
            get {
                return ResourceManager.GetString("ShowReadyOrders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shut down application.
        /// </summary>
        internal static string ShutDownApplication {
            get {
                return ResourceManager.GetString("ShutDownApplication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source channel.
        /// </summary>
        internal static string SourceChannel {
            get {
                return ResourceManager.GetString("SourceChannel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source channel ID.
        /// </summary>
        internal static string SourceChannelId {
            get {
                return ResourceManager.GetString("SourceChannelId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source device ID.
        /// </summary>
        internal static string SourceDeviceId {
            get {
                return ResourceManager.GetString("SourceDeviceId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source group ID.
        /// </summary>
        internal static string SourceGroupId {
            get {
                return ResourceManager.GetString("SourceGroupId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source ID.
        /// </summary>
        internal static string SourceId {
            get {
                return ResourceManager.GetString("SourceId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Space.
        /// </summary>
        internal static string Space {
            get {
                return ResourceManager.GetString("Space", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start.
        /// </summary>
        internal static string Start {
            get {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Started.
        /// </summary>
        internal static string Started {
            get {
                return ResourceManager.GetString("Started", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Station at capacity.
        /// </summary>
        internal static string StationAtCapacity {
            get {
                return ResourceManager.GetString("StationAtCapacity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Station closed.
        /// </summary>
        internal static string StationClosed {
            get {
                return ResourceManager.GetString("StationClosed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Station closing.
        /// </summary>
        internal static string StationClosing {
            get {
                return ResourceManager.GetString("StationClosing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Station deleted.
        /// </summary>
        internal static string StationDeleted {
            get {
                return ResourceManager.GetString("StationDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Station disabled.
        /// </summary>
        internal static string StationDisabled {
            get {
                return ResourceManager.GetString("StationDisabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Station invalid.
        /// </summary>
        internal static string StationInvalid {
            get {
                return ResourceManager.GetString("StationInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Station not found..
        /// </summary>
        internal static string StationNotFound {
            get {
                return ResourceManager.GetString("StationNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Submitting diagnostics.
        /// </summary>
        internal static string SubmittingDiagnostics {
            get {
                return ResourceManager.GetString("SubmittingDiagnostics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System.
        /// </summary>
        internal static string System {
            get {
                return ResourceManager.GetString("System", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System events reloaded..
        /// </summary>
        internal static string SystemEventsReloaded {
            get {
                return ResourceManager.GetString("SystemEventsReloaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table.
        /// </summary>
        internal static string Table {
            get {
                return ResourceManager.GetString("Table", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} more taps.
        /// </summary>
        internal static string TapsLeft {
            get {
                return ResourceManager.GetString("TapsLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target.
        /// </summary>
        internal static string Target {
            get {
                return ResourceManager.GetString("Target", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target threshold.
        /// </summary>
        internal static string TargetThreshold {
            get {
                return ResourceManager.GetString("TargetThreshold", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to m\:ss.
        /// </summary>
        internal static string TimeSpanMinutesSeconds {
            get {
                return ResourceManager.GetString("TimeSpanMinutesSeconds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timing.
        /// </summary>
        internal static string Timing {
            get {
                return ResourceManager.GetString("Timing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tools.
        /// </summary>
        internal static string Tools {
            get {
                return ResourceManager.GetString("Tools", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total pending.
        /// </summary>
        internal static string TotalPending {
            get {
                return ResourceManager.GetString("TotalPending", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfer orders in progress.
        /// </summary>
        internal static string TransferOrdersInProgress {
            get {
                return ResourceManager.GetString("TransferOrdersInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfer rerouted orders.
        /// </summary>
        internal static string TransferReroutedOrders {
            get {
                return ResourceManager.GetString("TransferReroutedOrders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UI disabled.
        /// </summary>
        internal static string UIDisabled {
            get {
                return ResourceManager.GetString("UIDisabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Undo.
        /// </summary>
        internal static string Undo {
            get {
                return ResourceManager.GetString("Undo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        internal static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upgrade required.
        /// </summary>
        internal static string UpgradeRequired {
            get {
                return ResourceManager.GetString("UpgradeRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starting the upgrade to version {0}.
        /// </summary>
        internal static string UpgradeStarting {
            get {
                return ResourceManager.GetString("UpgradeStarting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upgrading.
        /// </summary>
        internal static string Upgrading {
            get {
                return ResourceManager.GetString("Upgrading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version.
        /// </summary>
        internal static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View chit.
        /// </summary>
        internal static string ViewChit {
            get {
                return ResourceManager.GetString("ViewChit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View order.
        /// </summary>
        internal static string ViewOrder {
            get {
                return ResourceManager.GetString("ViewOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Virtual.
        /// </summary>
        internal static string Virtual {
            get {
                return ResourceManager.GetString("Virtual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waiting.
        /// </summary>
        internal static string Waiting {
            get {
                return ResourceManager.GetString("Waiting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waiting for scan.
        /// </summary>
        internal static string WaitingForScan {
            get {
                return ResourceManager.GetString("WaitingForScan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Welcome.
        /// </summary>
        internal static string WelcomeToDorroza {
            get {
                return ResourceManager.GetString("WelcomeToDorroza", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        internal static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must restart the application..
        /// </summary>
        internal static string YouMustRestartYourApplication {
            get {
                return ResourceManager.GetString("YouMustRestartYourApplication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your activation code is.
        /// </summary>
        internal static string YourActivationCodeIs {
            get {
                return ResourceManager.GetString("YourActivationCodeIs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your code has expired..
        /// </summary>
        internal static string YourCodeIsExpired {
            get {
                return ResourceManager.GetString("YourCodeIsExpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your code will expire in.
        /// </summary>
        internal static string YourCodeWillExpireIn {
            get {
                return ResourceManager.GetString("YourCodeWillExpireIn", resourceCulture);
            }
        }
    }
}
