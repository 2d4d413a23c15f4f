/*
 * Shows a modal dialog that asks a per-dialog service for an activation code, displays the code
 * with its remaining time, and restarts the application after the service reports success.
 * OnInitializedAsync creates and initializes the service, subscribes to its state-change event and
 * requests the first code. Each later state change re-renders the dialog through InvokeAsync, and
 * the first change that reports success starts a timer whose elapse triggers the restart.
 * RenderState picks the body from the service's flags in a fixed priority, and the action row
 * switches from Cancel to Restart on success. Dispose stops the timer, unsubscribes, then cancels
 * and disposes the service.
 */
using System.Timers;
using Dorroza.Application.Restart;
using Dorroza.Components.Device;
using Dorroza.Shell.Components.Buttons;
using Dorroza.Shell.Components.Display;
using Dorroza.Shell.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using MudBlazor;

namespace Dorroza.Shell.Dialogs;

/// <summary>
/// Provides a dialog for displaying activation codes and handling the device activation process.
/// </summary>
/// <remarks>
/// The <see cref="ActivationCodeDialog"/> class is responsible for managing the activation code dialog lifecycle,
/// including code generation, expiry handling, and application restart upon successful activation. It provides
/// methods for regenerating codes and restarting the application as needed, and responds to state changes in the
/// underlying activation code dialog service.
/// </remarks>
public class ActivationCodeDialog : ComponentBase, IDisposable
{
    /// <summary>
    /// The timeout in milliseconds.
    /// </summary>
    private const int Interval = 9000;

    /// <summary>
    /// SVG markup passed to MudIcon's Icon parameter in the success state.
    /// </summary>
    private const string SucceededIcon = "<path d=\"M0 0h24v24H0V0zm0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M16.59 7.58L10 14.17l-3.59-3.58L5 12l5 5 8-8zM12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm0 18c-4.42 0-8-3.58-8-8s3.58-8 8-8 8 3.58 8 8-3.58 8-8 8z\"/>";
    /// <summary>
    /// SVG markup shared by the expired and error states.
    /// </summary>
    private const string ErrorIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M11 15h2v2h-2zm0-8h2v6h-2zm.99-5C6.47 2 2 6.48 2 12s4.47 10 9.99 10C17.52 22 22 17.52 22 12S17.52 2 11.99 2zM12 20c-4.42 0-8-3.58-8-8s3.58-8 8-8 8 3.58 8 8-3.58 8-8 8z\"/>";

    /// <summary>
    /// Stays null until OnInitializedAsync runs. The render methods, handlers and Dispose
    /// dereference it with !, so they assume initialization has already run.
    /// </summary>
    private IActivationCodeDialogService? _activationCodeDialogService;
    /// <summary>
    /// Created only by StartTimer. Once it is non-null, OnStateChanged will not start a second
    /// timer.
    /// </summary>
    private System.Timers.Timer? _timer;
    /// <summary>
    /// The time at which the timer is due to fire. StartTimer sets it and RestartAsync clears it,
    /// so the Restart button shows a countdown only between those two points.
    /// </summary>
    private DateTimeOffset? _timerEnd;

    [Inject] private ILogger<ActivationCodeDialog> Logger { get; set; } = null!;
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private IActivationCodeDialogServiceFactory ActivationCodeDialogServiceFactory { get; set; } = null!;
    [Inject] private IApplicationRestarter ApplicationRestarter { get; set; } = null!;

    /// <summary>
    /// Supplied by the hosting MudBlazor dialog. It is used to close the dialog from CloseDialog
    /// and when code generation yields no code.
    /// </summary>
    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;

    /// <summary>
    /// Wraps the content and action fragments in a 600px MudDialog. Sequence numbers here and in
    /// the fragments are fixed constants, because the Blazor diff needs each call site to keep a
    /// stable number.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "Style", "width: 600px;");
        builder.AddComponentParameter(2, "DialogContent", (RenderFragment)RenderContent);
        builder.AddComponentParameter(111, "DialogActions", (RenderFragment)RenderActions);
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the dialog body.
    /// </summary>
    /// <param name="builder">The render tree builder.</param>
    private void RenderContent(RenderTreeBuilder builder)
    {
        // Centres whatever RenderState emits inside a spaced stack with a large margin.
        builder.OpenComponent<MudStack>(3);
        builder.AddComponentParameter(4, "Spacing", 3);
        builder.AddComponentParameter(5, "Class", "ma-12");
        builder.AddComponentParameter(6, "Style", "text-align: center;");
        builder.AddComponentParameter(7, "ChildContent", (RenderFragment)RenderState);
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the part of the body that matches the current activation state.
    /// </summary>
    /// <param name="builder">The render tree builder.</param>
    private void RenderState(RenderTreeBuilder builder)
    {
        // States are tested in a fixed priority: loading, success, expired, error, then code. Each
        // branch returns, so only one block is rendered. For example, a service that is both
        // expired and in error shows only the expired message.
        if (_activationCodeDialogService!.IsLoading)
        {
            builder.OpenComponent<MudStack>(8);
            builder.AddComponentParameter(9, "Spacing", 2);
            builder.AddComponentParameter(10, "AlignItems", AlignItems.Center);
            builder.AddComponentParameter(11, "Justify", Justify.Center);
            builder.AddComponentParameter(12, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudProgressCircular>(13);
                stack.AddComponentParameter(14, "Indeterminate", true);
                stack.AddComponentParameter(15, "Color", Color.Default);
                stack.AddComponentParameter(16, "Size", Size.Large);
                stack.CloseComponent();
                stack.OpenComponent<MudText>(18);
                stack.AddComponentParameter(19, "Typo", Typo.h6);
                stack.AddComponentParameter(20, "Color", Color.Default);
                stack.AddComponentParameter(21, "ChildContent", TextFragment(Resources.RequestingCode));
                stack.CloseComponent();
            }));
            builder.CloseComponent();
            return;
        }

        // Success shows only a message here. RenderActions adds the Restart button separately.
        if (_activationCodeDialogService.IsSucceed)
        {
            builder.OpenComponent<MudStack>(23);
            builder.AddComponentParameter(24, "Spacing", 2);
            builder.AddComponentParameter(25, "AlignItems", AlignItems.Center);
            builder.AddComponentParameter(26, "Justify", Justify.Center);
            builder.AddComponentParameter(27, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudIcon>(28);
                stack.AddComponentParameter(29, "Icon", SucceededIcon);
                stack.AddComponentParameter(30, "Color", Color.Success);
                stack.AddComponentParameter(31, "Style", "font-size: 9rem;");
                stack.CloseComponent();
                stack.OpenComponent<MudText>(33);
                stack.AddComponentParameter(34, "Typo", Typo.h5);
                stack.AddComponentParameter(35, "Color", Color.Default);
                stack.AddComponentParameter(36, "ChildContent", TextFragment("Device Activated"));
                stack.CloseComponent();
                stack.OpenComponent<MudText>(39);
                stack.AddComponentParameter(40, "Typo", Typo.body1);
                stack.AddComponentParameter(41, "Color", Color.Default);
                stack.AddComponentParameter(42, "ChildContent", TextFragment(Resources.YouMustRestartYourApplication));
                stack.CloseComponent();
            }));
            builder.CloseComponent();
            return;
        }

        // Both the expired and the error state offer a button wired to GenerateNewCodeAsync. A
        // click requests a fresh code and starts its countdown within the same dialog.
        if (_activationCodeDialogService.IsExpired)
        {
            builder.OpenComponent<MudStack>(44);
            builder.AddComponentParameter(45, "Spacing", 2);
            builder.AddComponentParameter(46, "AlignItems", AlignItems.Center);
            builder.AddComponentParameter(47, "Justify", Justify.Center);
            builder.AddComponentParameter(48, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudIcon>(49);
                stack.AddComponentParameter(50, "Icon", ErrorIcon);
                stack.AddComponentParameter(51, "Color", Color.Error);
                stack.AddComponentParameter(52, "Size", Size.Large);
                stack.CloseComponent();
                stack.OpenComponent<MudText>(54);
                stack.AddComponentParameter(55, "Typo", Typo.subtitle1);
                stack.AddComponentParameter(56, "Color", Color.Default);
                stack.AddComponentParameter(57, "ChildContent", TextFragment(Resources.YourCodeIsExpired));
                stack.CloseComponent();
                stack.OpenComponent<KonButton>(60);
                stack.AddComponentParameter(61, "Variant", Variant.Filled);
                stack.AddComponentParameter(62, "Color", Color.Dark);
                stack.AddComponentParameter(63, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GenerateNewCodeAsync));
                stack.AddComponentParameter(64, "Size", Size.Large);
                stack.AddComponentParameter(65, "Class", "px-12 py-3 ml-2");
                stack.AddComponentParameter(66, "ChildContent", TextFragment(Resources.RequestNewCode));
                stack.CloseComponent();
            }));
            builder.CloseComponent();
            return;
        }

        if (_activationCodeDialogService.Error)
        {
            builder.OpenComponent<MudStack>(68);
            builder.AddComponentParameter(69, "Spacing", 2);
            builder.AddComponentParameter(70, "AlignItems", AlignItems.Center);
            builder.AddComponentParameter(71, "Justify", Justify.Center);
            builder.AddComponentParameter(72, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudIcon>(73);
                stack.AddComponentParameter(74, "Icon", ErrorIcon);
                stack.AddComponentParameter(75, "Color", Color.Error);
                stack.AddComponentParameter(76, "Size", Size.Large);
                stack.CloseComponent();
                stack.OpenComponent<MudText>(78);
                stack.AddComponentParameter(79, "Typo", Typo.subtitle1);
                stack.AddComponentParameter(80, "Color", Color.Default);
                stack.AddComponentParameter(81, "ChildContent", TextFragment(Resources.ErrorLoading));
                stack.CloseComponent();
                stack.OpenComponent<KonButton>(84);
                stack.AddComponentParameter(85, "Variant", Variant.Filled);
                stack.AddComponentParameter(86, "Color", Color.Dark);
                stack.AddComponentParameter(87, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GenerateNewCodeAsync));
                stack.AddComponentParameter(88, "Size", Size.Large);
                stack.AddComponentParameter(89, "Class", "px-12 py-3 ml-2");
                stack.AddComponentParameter(90, "ChildContent", TextFragment(Resources.RequestNewCode));
                stack.CloseComponent();
            }));
            builder.CloseComponent();
            return;
        }

        // If no flag is set and the code is null or empty, this method renders nothing into the
        // body.
        if (!string.IsNullOrEmpty(_activationCodeDialogService.Code))
        {
            builder.OpenComponent<MudText>(92);
            builder.AddComponentParameter(93, "Typo", Typo.h6);
            builder.AddComponentParameter(94, "Color", Color.Default);
            builder.AddComponentParameter(95, "ChildContent", (RenderFragment)(text =>
            {
                text.AddContent(96, Resources.YourActivationCodeIs);
                text.AddContent(97, ":");
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(98);
            builder.AddComponentParameter(99, "Typo", Typo.h1);
            builder.AddComponentParameter(100, "Color", Color.Default);
            builder.AddComponentParameter(101, "ChildContent", TextFragment(_activationCodeDialogService.Code));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(103);
            builder.AddComponentParameter(104, "Typo", Typo.subtitle1);
            builder.AddComponentParameter(105, "Color", Color.Default);
            builder.AddComponentParameter(106, "ChildContent", (RenderFragment)(text =>
            {
                text.AddContent(107, Resources.YourCodeWillExpireIn);
                text.AddContent(108, " ");
                text.OpenElement(109, "strong");
                // TimeRemaining is formatted with a resource format string. It is read again on
                // every render the service's state changes trigger.
                text.AddContent(110, _activationCodeDialogService.TimeRemaining.ToString(Resources.TimeSpanMinutesSeconds));
                text.CloseElement();
            }));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Renders the dialog action buttons.
    /// </summary>
    /// <param name="builder">The render tree builder.</param>
    private void RenderActions(RenderTreeBuilder builder)
    {
        // The spacer pushes the single action button to the right end of the row.
        builder.OpenComponent<MudSpacer>(112);
        builder.CloseComponent();

        // Until success, only Cancel is offered. After success, Cancel is replaced by Restart, so
        // the dialog can no longer be dismissed from its actions.
        if (!_activationCodeDialogService!.IsSucceed)
        {
            builder.OpenComponent<DialogActionButton>(113);
            builder.AddComponentParameter(114, "OnClick", EventCallback.Factory.Create(this, CloseDialog));
            builder.AddComponentParameter(115, "ChildContent", TextFragment(Resources.Cancel));
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<DialogActionButton>(117);
        builder.AddComponentParameter(118, "OnClick", EventCallback.Factory.Create(this, RestartButton_OnClick));
        builder.AddComponentParameter(119, "Color", Color.Dark);
        builder.AddComponentParameter(120, "ChildContent", (RenderFragment)(button =>
        {
            button.AddContent(121, Resources.Restart);
            // The countdown appears only while _timerEnd is set, which is after StartTimer and
            // before RestartAsync clears it.
            if (_timerEnd.HasValue)
            {
                button.AddMarkupContent(122, "<span>&nbsp;</span>");
                button.OpenComponent<Countdown>(123);
                button.AddComponentParameter(124, "End", _timerEnd.Value);
                button.AddComponentParameter(125, "Format", Countdown.DisplayFormat.TotalSeconds);
                button.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Creates a fragment that renders the given text.
    /// </summary>
    /// <param name="text">The text to render.</param>
    /// <returns>The render fragment.</returns>
    private static RenderFragment TextFragment(string? text) => builder => builder.AddContent(0, text);

    /// <summary>
    /// The order matters. The service must exist and be initialized before the handler subscribes,
    /// and the subscription must be in place before GenerateNewCodeAsync so that loading and result
    /// changes reach OnStateChanged.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        _activationCodeDialogService = ActivationCodeDialogServiceFactory.Create();
        _activationCodeDialogService.Initialize();
        _activationCodeDialogService.OnStateChanged += OnStateChanged;

        await GenerateNewCodeAsync();
    }

    /// <inheritdoc cref="IDisposable.Dispose" />
    public void Dispose()
    {
        // The timer is stopped first so it raises no further restarts during teardown. The handler
        // is then removed before the service is cancelled and disposed, so the service's final
        // state changes do not re-render a disposed component.
        _timer?.Stop();
        _timer?.Dispose();
        _activationCodeDialogService!.OnStateChanged -= OnStateChanged;
        _activationCodeDialogService.Cancel();
        _activationCodeDialogService.Dispose();
    }

    /// <summary>
    /// Handles the event when the restart button is clicked, restarting the application.
    /// </summary>
    /// <returns>A task.</returns>
    private async Task RestartButton_OnClick()
    {
        // Logs the manual restart. The restart itself goes through RestartAsync, which the timer
        // path also uses.
        Logger.LogInformation("User initiated application restart via the activation code dialog.");
        
        RestartAsync();
    }

    /// <summary>
    /// Restart the application.
    /// </summary>
    /// <returns>A task that represents the asynchronous operation.</returns>
    private async Task RestartAsync()
    {
        // Stopping the timer and clearing _timerEnd before re-rendering removes the countdown from
        // the Restart button. The render goes through InvokeAsync because this method is also
        // reached from Timer_Elapsed, which System.Timers.Timer raises on a thread-pool thread.
        _timer?.Stop();
        _timerEnd = null;
        await InvokeAsync(StateHasChanged);

        // Cancels the service's ongoing work before the application restart is requested.
        _activationCodeDialogService!.Cancel();

        await ApplicationRestarter.RestartAsync();
    }

    /// <summary>
    /// Closes the dialog.
    /// </summary>
    private void CloseDialog()
    {
        // Cancels the service before closing, so its pending work stops together with the dialog.
        _activationCodeDialogService!.Cancel();
        MudDialog?.Close();
    }

    /// <summary>
    /// Handle state changes in the activation code dialog service.
    /// </summary>
    private void OnStateChanged()
    {
        // The _timer null check starts the timer only on the first success notification, even if
        // the service raises more state changes afterwards.
        if (_activationCodeDialogService!.IsSucceed && _timer == null)
        {
            StartTimer();
        }

        // InvokeAsync queues the re-render on the component's dispatcher, whichever thread the
        // service raised the event on.
        InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Starts the timer to close the application after the interval has elapsed.
    /// </summary>
    private void StartTimer()
    {
        // _timerEnd is computed right after the timer starts and uses the same Interval. The
        // displayed countdown and the actual elapse therefore agree to within the few statements
        // between them.
        _timer = new System.Timers.Timer(Interval);
        _timer.Elapsed += Timer_Elapsed;
        _timer.Enabled = true;
        _timer.Start();

        _timerEnd = DateTimeOffset.Now.AddMilliseconds(Interval);
    }

    /// <summary>
    /// Occurs when the timer has elapsed, triggering the application restart.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="e">The event arguments.</param>
    private void Timer_Elapsed(object sender, ElapsedEventArgs e)
    {
        // Uses RestartAsync, the same method as the Restart button. Either path stops the timer,
        // clears the countdown, cancels the service and restarts the application.
        Logger.LogInformation("Activation code dialog timer elapsed, restarting application.");

        RestartAsync();
    }

    /// <summary>
    /// Generates a new activation code and starts the countdown.
    /// </summary>
    /// <returns>A task.</returns>
    public async Task GenerateNewCodeAsync()
    {
        // Waits for the request to finish before checking Code. A null or empty code shows a
        // dismissible warning snackbar that does not require interaction, and closes the dialog.
        await _activationCodeDialogService!.GenerateNewCodeAsync();
        if (string.IsNullOrEmpty(_activationCodeDialogService.Code))
        {
            Snackbar.Add(Resources.NoActivationCodeGenerated,
                Severity.Warning, config => { config.RequireInteraction = false; config.ShowCloseIcon = true; });
            MudDialog?.Close();
        }

        // The countdown task is not awaited, so this method returns as soon as code generation has
        // finished.
        _activationCodeDialogService.StartCountdownAsync();
    }
}
