/*
 * Registers the shell's button-press pipeline and its UI, scripting and device services in a
 * dependency-injection container, each as a singleton, so every consumer from one provider shares
 * a single instance of each. AddButtonFunctionHandlers adds one processor, many handlers under the
 * same IButtonFunctionHandler service type, and the helpers. AddShellServices adds view, state,
 * dialog, scripting, surcharge and device services. Both return the collection they were given so
 * calls can be chained, and nothing is built until the provider first resolves a type. The aliases
 * pin IPrintingService and PrintingService to the Printing namespace's types whatever else is
 * imported.
 */
using Microsoft.Extensions.DependencyInjection;
using Dorroza.Shell.ButtonFunctions;
using Dorroza.Shell.ButtonFunctions.Handlers;
using Dorroza.Shell.ButtonFunctions.Handlers.Helpers;
using Dorroza.Shell.ButtonFunctions.Handlers.Ordering.Helpers;
using Dorroza.Shell.Services;
using Dorroza.Shell.Services.CashDrawer;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.Mqtt;
using Dorroza.Shell.Services.Printing;
using IPrintingService = Dorroza.Shell.Services.Printing.IPrintingService;
using PrintingService = Dorroza.Shell.Services.Printing.PrintingService;
using Dorroza.Shell.Services.Scanner;
using Dorroza.Shell.Services.Settings;
using Dorroza.Shell.Services.Surcharge;
using Dorroza.Shell.Services.Theme;
using Dorroza.Shell.Services.UI;
using Dorroza.Shell.Services.Views;
using Dorroza.Components.Device;
using Dorroza.Shell.Scripting;
using Dorroza.Shell.Services.Modifier;

namespace Dorroza.Shell;

public static partial class ServiceCollectionExtensions
{
    /// <summary>
    /// Extension called from the builder's ConfigureServices. It only adds descriptors to the
    /// collection, so it is cheap to call, but a second call would register every handler again.
    /// </summary>
    public static IServiceCollection AddButtonFunctionHandlers(this IServiceCollection services)
    {
        // Button press handling

        services.AddSingleton<IButtonFunctionProcessor, ButtonFunctionProcessor>();

        // Every handler is registered against the same service type, so resolving
        // IEnumerable<IButtonFunctionHandler> yields one instance of each, in this registration
        // order. Resolving a single IButtonFunctionHandler yields only the last one registered. A
        // new handler must be added here or it will never be among the handlers resolved.
        services.AddSingleton<IButtonFunctionHandler, AddOrderHandler>();
        services.AddSingleton<IButtonFunctionHandler, AddPanelsToScreenHandler>();
        services.AddSingleton<IButtonFunctionHandler, AssignCashDrawerHandler>();
        services.AddSingleton<IButtonFunctionHandler, ChangeQueueHandler>();
        services.AddSingleton<IButtonFunctionHandler, ClearItemMessageHandler>();
        services.AddSingleton<IButtonFunctionHandler, ClockInHandler>();
        services.AddSingleton<IButtonFunctionHandler, ClockOutHandler>();
        services.AddSingleton<IButtonFunctionHandler, CloseOrderHandler>();
        services.AddSingleton<IButtonFunctionHandler, CloseTableHandler>();
        services.AddSingleton<IButtonFunctionHandler, CourseHandler>();
        services.AddSingleton<IButtonFunctionHandler, DeleteHandler>();
        services.AddSingleton<IButtonFunctionHandler, DeleteAllHandler>();
        services.AddSingleton<IButtonFunctionHandler, DestinationHandler>();
        services.AddSingleton<IButtonFunctionHandler, DiscountHandler>();
        services.AddSingleton<IButtonFunctionHandler, DisplayMessageHandler>();
        services.AddSingleton<IButtonFunctionHandler, DynamicModifierHandler>();
        services.AddSingleton<IButtonFunctionHandler, EndBreakHandler>();
        services.AddSingleton<IButtonFunctionHandler, ExitHandler>();
        services.AddSingleton<IButtonFunctionHandler, HoldItemsHandler>();
        services.AddSingleton<IButtonFunctionHandler, ItemAvailabilityHandler>();
        services.AddSingleton<IButtonFunctionHandler, LookupOrderHandler>();
        services.AddSingleton<IButtonFunctionHandler, ModifierCodeHandler>();
        services.AddSingleton<IButtonFunctionHandler, ModifyHandler>();
        services.AddSingleton<IButtonFunctionHandler, NamePartyHandler>();
        services.AddSingleton<IButtonFunctionHandler, NewOrderHandler>();
        services.AddSingleton<IButtonFunctionHandler, NewTabHandler>();
        services.AddSingleton<IButtonFunctionHandler, OpenTableHandler>();
        services.AddSingleton<IButtonFunctionHandler, NoSaleHandler>();
        services.AddSingleton<IButtonFunctionHandler, OrderItemHandler>();
        services.AddSingleton<IButtonFunctionHandler, OrderItemBySKUHandler>();
        services.AddSingleton<IButtonFunctionHandler, OrderModifierHandler>();
        services.AddSingleton<IButtonFunctionHandler, PaymentHandler>();
        services.AddSingleton<IButtonFunctionHandler, PrintLastOrderHandler>();
        services.AddSingleton<IButtonFunctionHandler, PrintOrderHandler>();
        services.AddSingleton<IButtonFunctionHandler, QuantityHandler>();
        services.AddSingleton<IButtonFunctionHandler, QuickCashHandler>();
        services.AddSingleton<IButtonFunctionHandler, RecombineItemHandler>();
        services.AddSingleton<IButtonFunctionHandler, RefundHandler>();
        services.AddSingleton<IButtonFunctionHandler, ReleaseItemsHandler>();
        services.AddSingleton<IButtonFunctionHandler, ReopenOrderHandler>();
        services.AddSingleton<IButtonFunctionHandler, RepeatItemHandler>();
        services.AddSingleton<IButtonFunctionHandler, RestorePanelsHandler>();
        services.AddSingleton<IButtonFunctionHandler, ScriptHandler>();
        services.AddSingleton<IButtonFunctionHandler, SeatHandler>();
        services.AddSingleton<IButtonFunctionHandler, SendOrderHandler>();
        services.AddSingleton<IButtonFunctionHandler, SendPartyHandler>();
        services.AddSingleton<IButtonFunctionHandler, SetItemMessageHandler>();
        services.AddSingleton<IButtonFunctionHandler, ShowPanelsHandler>();
        services.AddSingleton<IButtonFunctionHandler, SplitItemHandler>();
        services.AddSingleton<IButtonFunctionHandler, SplitBySeatHandler>();
        services.AddSingleton<IButtonFunctionHandler, SplitOrderHandler>();
        services.AddSingleton<IButtonFunctionHandler, StartBankHandler>();
        services.AddSingleton<IButtonFunctionHandler, StartBreakHandler>();
        services.AddSingleton<IButtonFunctionHandler, SurchargeHandler>();
        // Being last, this handler is the one returned when a single IButtonFunctionHandler is
        // requested rather than the whole set.
        services.AddSingleton<IButtonFunctionHandler, ToggleOrderTaxExemptHandler>();

        // Helpers

        services.AddSingleton<IAccessHelper, AccessHelper>();
        // The helpers are singletons as well, so any state they keep is shared by every handler
        // that takes them as a dependency.
        services.AddSingleton<ICashDrawerHelper, CashDrawerHelper>();
        services.AddSingleton<IOrderingHelper, OrderingHelper>();
        services.AddSingleton<IPostCloseHelper, PostCloseHelper>();
        services.AddSingleton<IValidationHelper, ValidationHelper>();

        // Returns the same collection instance so registrations can be chained.
        return services;
    }

    /// <summary>
    /// Adds the services the shell's views and handlers depend on. A service type registered twice
    /// resolves to its last registration, so order matters when overriding.
    /// </summary>
    public static IServiceCollection AddShellServices(
        this IServiceCollection services
    )

    {
        // Each registration maps an interface to one implementation, created lazily on first
        // resolve and then reused for the provider's lifetime.
        services.AddSingleton<IWaitService, WaitService>();
        services.AddSingleton<IThemeViewService, ThemeViewService>();
        services.AddSingleton<IMenuViewService, MenuViewService>();
        services.AddSingleton<IModifyViewService, ModifyViewService>();
        services.AddSingleton<IOrderViewService, OrderViewService>();
        services.AddSingleton<IScreenViewService, ScreenViewService>();
        services.AddSingleton<ISettingsService, SettingsService>();
        services.AddSingleton<IModifierService, ModifierService>();
        // UIState and OrderingUIState are singletons, so every component and handler reads and
        // writes the same state objects.
        services.AddSingleton<IUIState, UIState>();
        services.AddSingleton<IOrderingUIState, OrderingUIState>();
        services.AddSingleton<IInputDialogService, InputDialogService>();
        services.AddSingleton<IScriptHost, ScriptHost>();
        services.AddSingleton<IScriptableButtonChooser, ScriptableButtonChooser>();
        services.AddSingleton<ISurchargeService, SurchargeService>();

        // Device Services.

        services.AddSingleton<ICashDrawerService, CashDrawerService>();
        // Through the alias at the top of the file, this registers the Printing namespace's
        // interface and class specifically.
        services.AddSingleton<IPrintingService, PrintingService>();
        services.AddSingleton<IScannerService, ScannerService>();
        services.AddSingleton<IMqttService, MqttService>();
        // Returns the collection for chaining, as AddButtonFunctionHandlers does.
        return services;
    }
}
