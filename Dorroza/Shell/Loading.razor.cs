/*
 * Shows the start-up splash page at "/": a logo, a version caption that opens an admin dialog, a
 * progress bar and a status message, all fed by initialization status events. Device
 * initialization starts only when the embedded ErrorMonitor reports it is ready, so errors raised
 * during start-up already have a subscriber. Offset, status and error events each end in
 * EvaluateStatus. EvaluateStatus navigates to "/Main" once services have finished initializing and
 * the offset service is initialized. It does not navigate while an upgrade is required, the admin
 * dialog is open or an error is active.
 */
using Dorroza.Application;
using Dorroza.Application.Initialization;
using Dorroza.Application.Initialization.Progress;
using Dorroza.Application.Status;
using Dorroza.Components.Device;
using Dorroza.Shell.Components;
using Dorroza.Shell.Handlers;
using Dorroza.Shell.Layout;
using Dorroza.Shell.Monitors;
using Dorroza.Shell.Utilities;
using Dorroza.State.Services;
using Dorroza.State.Services.Offset;
using Dorroza.Upgrade;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Logging;
using MudBlazor;

namespace Dorroza.Shell;

[Route("/")]
public class Loading : ComponentBase, IDisposable
{
    [Inject] IApplicationErrorService ApplicationErrorService { get; set; }
    [Inject] IOpenAdminDialogHandler OpenAdminDialogHandler { get; set; }
    [Inject] IUpgradeService UpgradeService { get; set; }
    [Inject] IOffsetService OffsetService { get; set; }
    [Inject] IStateAggregator StateAggregator { get; set; }
    [Inject] NavigationManager NavManager { get; set; }
    [Inject] ILogger<Loading> Logger { get; set; }
    [Inject] IDeviceHostRuntimeProperties DeviceHostRuntimeProperties { get; set; }
    [Inject] IInitializationStatusService InitializationStatusService { get; set; }
    [Inject] IDeviceApplication DeviceApplication { get; set; }

    /// <summary>
    /// Stays true until a status arrives with a percent, so the bar animates without a number at
    /// first.
    /// </summary>
    bool _indeterminate = true;
    /// <summary>
    /// Holds the last reported percent; a status with a null percent leaves it unchanged instead of
    /// resetting it.
    /// </summary>
    int _percentLoaded;
    bool _adminDialogOpen;
    /// <summary>
    /// Becomes true only after a completed status plus an 800 ms pause, and is one of the two gates
    /// in EvaluateStatus.
    /// </summary>
    bool _servicesInitialized;
    /// <summary>
    /// True only while both an error message and an error type are set; clearing either lets
    /// navigation proceed again.
    /// </summary>
    bool _error;
    string _message = Resources.Loading;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "link");
        builder.AddAttribute(1, "rel", "stylesheet");
        builder.AddAttribute(2, "href", $"_content/{AssemblyUtility.Name}/css/Loading.css");
        builder.CloseElement();
        builder.OpenElement(3, "link");
        builder.AddAttribute(4, "rel", "stylesheet");
        builder.AddAttribute(5, "href", $"_content/{AssemblyUtility.Name}/css/common.css");
        builder.CloseElement();
        builder.OpenElement(6, "script");
        builder.AddAttribute(7, "src", $"_content/{AssemblyUtility.Name}/js/scripts.js");
        builder.CloseElement();

        builder.OpenComponent<ExceptionMonitor>(8);
        builder.CloseComponent();
        builder.OpenComponent<ErrorMonitor>(9);
        // ErrorMonitor calls this after it has subscribed to its error sources, which is what
        // starts DeviceApplication.InitializeAsync.
        builder.AddComponentParameter(10, "OnErrorMonitorReadyAsync", (Func<Task>)InitializeDeviceApplication);
        builder.CloseComponent();
        builder.OpenComponent<ThemeProvider>(11);
        builder.CloseComponent();
        builder.OpenComponent<UpgradeMonitor>(12);
        builder.CloseComponent();
        builder.OpenComponent<TimerProvider>(13);
        builder.CloseComponent();

        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "style", "position: absolute; top: 50%; left: 50%; transform: translate(-50%, -50%);");
        builder.OpenComponent<KonStack>(16);
        builder.AddComponentParameter(17, "Justify", (Justify?)Justify.Center);
        builder.AddComponentParameter(18, "AlignItems", (AlignItems?)AlignItems.Center);
        builder.AddComponentParameter(19, "Style", "margin: auto;");
        builder.AddAttribute(20, "ChildContent", (RenderFragment)(stack =>
        {
            stack.AddMarkupContent(21, "<div class=\"logo\"></div>");

            // OnActivate runs OpenAdminDialogAsync, which blocks automatic navigation for as long
            // as the dialog is open.
            stack.OpenComponent<HiddenConfiguration>(22);
            stack.AddComponentParameter(23, "TapsRequired", 3);
            stack.AddComponentParameter(24, "MinTapsForMessage", 1);
            stack.AddComponentParameter(25, "OnActivate", EventCallback.Factory.Create(this, OpenAdminDialogAsync));
            stack.AddAttribute(26, "ChildContent", (RenderFragment)(hidden =>
            {
                hidden.OpenComponent<MudText>(27);
                hidden.AddComponentParameter(28, "Typo", Typo.caption);
                hidden.AddAttribute(29, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddContent(30, Resources.Version);
                    text.AddContent(31, " ");
                    text.AddContent(32, DeviceHostRuntimeProperties.Version.ToFormattedString());
                }));
                hidden.CloseComponent();
            }));
            stack.CloseComponent();

            stack.OpenComponent<MudProgressLinear>(33);
            stack.AddComponentParameter(34, "Color", Color.Primary);
            stack.AddComponentParameter(35, "Indeterminate", _indeterminate);
            stack.AddComponentParameter(36, "Value", (double)_percentLoaded);
            stack.AddComponentParameter(37, "Class", "mt-2 mb-2");
            stack.AddComponentParameter(38, "Rounded", true);
            stack.AddComponentParameter(39, "Size", Size.Large);
            stack.AddComponentParameter(40, "Style", "width: 600px; height: 26px;");
            stack.AddAttribute(41, "ChildContent", (RenderFragment)(progress =>
            {
                // The percent label is drawn inside the bar only when a real percentage is known.
                if (!_indeterminate)
                {
                    progress.OpenComponent<MudText>(42);
                    progress.AddComponentParameter(43, "Typo", Typo.subtitle1);
                    progress.AddComponentParameter(44, "Color", Color.Dark);
                    progress.AddAttribute(45, "ChildContent", (RenderFragment)(text =>
                    {
                        text.OpenElement(46, "b");
                        text.AddAttribute(47, "style", "color: #fff;");
                        text.AddContent(48, _percentLoaded);
                        text.AddContent(49, "%");
                        text.CloseElement();
                    }));
                    progress.CloseComponent();
                }
            }));
            stack.CloseComponent();

            stack.OpenElement(50, "div");
            stack.AddAttribute(51, "class", "mb-6 mt-2");
            stack.OpenComponent<MudText>(52);
            stack.AddComponentParameter(53, "Typo", Typo.body1);
            stack.AddAttribute(54, "ChildContent", (RenderFragment)(text => text.AddContent(55, _message)));
            stack.CloseComponent();
            stack.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        Logger.LogTrace("Loading.razor: Initializing");
        // These three handlers all lead to EvaluateStatus; Dispose removes the same three so a
        // disposed page stops reacting and navigating.
        StateAggregator.OffsetChanged += StateAggregator_OffsetChanged;
        InitializationStatusService.StatusChanged += InitializationStatusService_StatusChanged;
        ApplicationErrorService.ErrorChanged += ApplicationErrorService_ErrorChanged;
    }

    public void Dispose()
    {
        StateAggregator.OffsetChanged -= StateAggregator_OffsetChanged;
        InitializationStatusService.StatusChanged -= InitializationStatusService_StatusChanged;
        ApplicationErrorService.ErrorChanged -= ApplicationErrorService_ErrorChanged;
    }

    /// <summary>
    /// Offset readiness is the second gate for navigation, so each offset change re-checks whether
    /// the page can leave.
    /// </summary>
    void StateAggregator_OffsetChanged(object sender, DateTimeOffset e)
    {
        Logger.LogDebug("Loading.razor: StateAggregator_OffsetChanged event fired with value: {Offset}", e);
        EvaluateStatus();
    }

    void ApplicationErrorService_ErrorChanged(string error, ErrorType? errorType)
    {
        Logger.LogDebug(
            "Loading.razor: ApplicationErrorService_ErrorChanged event fired with error: {Error}, type: {ErrorType}",
            error, errorType);
        // An error sets the flag and blocks navigation; a cleared error (null message or type)
        // resets it, and the re-check may then navigate.
        _error = error != null && errorType.HasValue;
        EvaluateStatus();
    }

    async void InitializationStatusService_StatusChanged(InitializationStatus status)
    {
        Logger.LogDebug("Loading.razor: InitializationStatusService.StatusChanged: percent={Percent}", status.Percent);
        // For example, after a status with Percent 40 and then one with Percent null, the bar
        // turns indeterminate and _percentLoaded stays 40.
        _indeterminate = status.Percent is null;
        _percentLoaded = status.Percent ?? _percentLoaded;
        _message = status.Message;
        // Status events may come from outside the renderer's context, so the re-render is
        // marshalled through InvokeAsync.
        await InvokeAsync(StateHasChanged);
        if (status.IsComplete)
        {
            // Keeps the completed progress on screen for 800 ms before the services-initialized
            // gate opens.
            await Task.Delay(800);
            _servicesInitialized = true;
            EvaluateStatus();
        }
    }

    void EvaluateStatus()
    {
        Logger.LogDebug("Loading.razor: EvaluateStatus servicesInitialized={ServicesInitialized}",
            _servicesInitialized);
        // Both gates are needed: a complete initialization status and an initialized offset
        // service, whichever event arrives last.
        if (_servicesInitialized && OffsetService.Initialized)
        {
            _percentLoaded = 100;
            // The EndsWith check stops a second navigation once the URI already ends in "/Main",
            // compared without regard to case.
            if (!NavManager.Uri.EndsWith("/Main", StringComparison.OrdinalIgnoreCase)
                && !UpgradeService.IsUpgradeRequired
                && !_adminDialogOpen
                && !_error)
            {
                // Navigates within the app without a full page reload and adds a history entry
                // rather than replacing the current one.
                NavManager.NavigateTo("/Main", false, false);
            }
        }
    }

    async Task OpenAdminDialogAsync()
    {
        // While this flag is set, EvaluateStatus will not navigate even if every other condition
        // holds.
        _adminDialogOpen = true;
        await OpenAdminDialogHandler.ExecuteAsync();
        _adminDialogOpen = false;
        // Re-checks after the dialog closes so that a navigation blocked while it was open can
        // happen now.
        EvaluateStatus();
    }

    /// <summary>
    /// Failures are logged and followed by a re-render instead of rethrown, so the exception does
    /// not escape to ErrorMonitor's initialization.
    /// </summary>
    async Task InitializeDeviceApplication()
    {
        try
        {
            await DeviceApplication.InitializeAsync();
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Loading.razor: DeviceApplication.InitializeAsync failed.");
            await InvokeAsync(StateHasChanged);
        }
    }
}
