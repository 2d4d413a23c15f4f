/*
 * Shows a grid of administration buttons and routes each click to a private method that hands the
 * work to an injected handler or service. Most buttons are always present. The kiosk toggle,
 * finish-all and disable-UI items appear only when KioskMode support, the two parameters and
 * FunctionsConfiguration allow it. Kiosk state is read while rendering and changed by the toggle
 * handler, so the same service drives both the label and the action. Two of the actions wrap their
 * work in a WaitService scope so a wait indicator covers it. PurgeEventsAsync closes that scope
 * before it restarts the application.
 */
using Dorroza.Shell.Constants;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Dialogs.Sys;

/// <summary>
/// The component builds its render tree in code rather than from markup. Each button, its
/// parameters and its click target are fixed in BuildRenderTree below. The private methods are the
/// click targets and keep no state of their own between clicks.
/// </summary>
public class AdministrationButtons : ComponentBase
{
#region Instance fields

    /// <summary>
    /// The enclosing MudBlazor dialog fills this through the cascade. It stays null when the
    /// component is rendered anywhere else. Only DisableUI reads it, and it dereferences it with
    /// the null-forgiving operator, so that button expects to sit inside a dialog.
    /// </summary>
    [CascadingParameter]
    private IMudDialogInstance? MudDialog { get; set; }

#endregion Instance fields
#region Methods

    /// <summary>
    /// The using declaration keeps the wait scope open until the method returns. The indicator,
    /// shown with the UpdatingPrinters text, therefore covers both the printer call and the delay
    /// after it.
    /// </summary>
    private async Task ApplyPrinterProfilesAsync()
    {
        using IDisposable wait = await WaitService.StartWaitAsync(Resources.UpdatingPrinters);
        await PrintingService.ApplyPrinterProfilesAsync();
        // The delay still runs inside the wait scope, so the indicator stays up three more seconds
        // after ApplyPrinterProfilesAsync returns. Without it, the indicator would close the
        // moment the call completes.
        await Task.Delay(3000);
    }

    /// <summary>
    /// This is a plain delegation to the settings handler. Unlike ApplyPrinterProfilesAsync and
    /// PurgeEventsAsync, it opens no wait scope of its own. The Configuration button awaits the
    /// returned task through its EventCallback.
    /// </summary>
    private async Task EditConfigAsync()
    {
        await EditAppSettingsHandler.ExecuteAsync();
    }

    /// <summary>
    /// Generate reports through its bool result whether it started a report. True shows a success
    /// snackbar with BugReportGenerating. False shows an error snackbar with
    /// BugReportAlreadyGenerating, so every click that Generate refuses gets that message. The
    /// method is synchronous, so it only starts the work and does not wait for a finished report.
    /// </summary>
    private void GenerateBugReport()
    {
        if (BugReportGenerator.Generate())
        {
            Snackbar.Add(Resources.BugReportGenerating, Severity.Success);
        }
        else
        {
            Snackbar.Add(Resources.BugReportAlreadyGenerating, Severity.Error);
        }
    }

    /// <summary>
    /// Opens ApplicationLogsDialog with a null title, an empty parameter set and the shared blurred
    /// options. MudBlazor's ShowAsync completes once the dialog is shown, and the returned
    /// reference is discarded. Nothing here waits for the logs dialog to close or reads its result.
    /// </summary>
    private async Task ViewLogsAsync()
    {
        await DialogService.ShowAsync<ApplicationLogsDialog>(null, new DialogParameters(), DialogConstants.OptionsBlurred);
    }

    /// <summary>
    /// The UI is first disabled through the layout service, and only then is the hosting dialog
    /// closed. This is the only method that uses the cascaded MudDialog instance.
    /// </summary>
    private void DisableUI()
    {
        LayoutService.DisableUI();
        MudDialog!.Close();
    }

    /// <summary>
    /// This is the shutdown entry point for the screen. The string literal is the only context
    /// handed to the handler. The call is not awaited, so nothing after it in this component
    /// depends on the shutdown.
    /// </summary>
    private void Exit()
    {
        ExitApplicationHandler.Execute("admin screen");
    }

    /// <summary>
    /// Backs the button labelled DeleteFiles. It opens no wait scope and requests no restart here;
    /// anything beyond the purge call belongs to PurgeHandler.
    /// </summary>
    private async Task PurgeAsync()
    {
        await PurgeHandler.PurgeAsync();
    }

    /// <summary>
    /// The order is: open a wait scope, pause, purge local state, close the scope, then restart.
    /// The scope is disposed before RestartAsync, so the indicator is gone by the time the restart
    /// is requested.
    /// </summary>
    private async Task PurgeEventsAsync()
    {
        using (IDisposable _ = await WaitService.StartWaitAsync())
        {
            // The one-second pause runs inside the wait scope before the purge starts, so the
            // indicator is visible for at least that second even when the purge itself returns at
            // once.
            await Task.Delay(1000);
            // Passing CancellationToken.None means nothing on this screen can cancel the purge
            // once it has begun.
            await StateService.PurgeLocalStateAsync(CancellationToken.None);
        }

        // This line is reached only when the purge completes without throwing. An exception leaves
        // the using block, which still disposes the wait scope, and the restart is skipped.
        await ApplicationRestarter.RestartAsync();
    }

    /// <summary>
    /// The handler is always given true from this screen; no button here calls it with false.
    /// </summary>
    private async Task ResetDeviceAsync()
    {
        await ResetDeviceHandler.ResetDeviceAsync(true);
    }

    /// <summary>
    /// A plain delegation: no wait scope, no snackbar and no local state, unlike GenerateBugReport,
    /// which reports its outcome.
    /// </summary>
    private async Task SubmitDiagnosticsAsync()
    {
        await DiagnosticSubmissionHandler.SubmitDiagnosticsAsync();
    }

    /// <summary>
    /// Reads IsEnabled and calls the opposite operation. The click arrives through an EventCallback
    /// bound to this component, so ComponentBase re-renders after the handler. The button label,
    /// which reads IsEnabled during rendering, then switches between the enable and disable texts.
    /// </summary>
    private void ToggleKioskMode()
    {
        if (KioskMode.IsEnabled)
        {
            KioskMode.Disable();
        }
        else
        {
            KioskMode.Enable();
        }
    }

#endregion Methods

#region Lifecycle
    /// <summary>
    /// Builds one MudGrid whose items each request 4 of MudBlazor's 12 grid columns, so three items
    /// share a row. The nine unconditional buttons fill three rows. With the kiosk, finish-all and
    /// disable-UI items all present, twelve items fill four rows. With only one of them, ten items
    /// leave a single item on a fourth row.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Every frame carries a fixed sequence number that Blazor's diff uses to pair frames
        // between renders. A number must stay tied to one position in this method and never be
        // reused for another frame.
        __builder.OpenComponent<global::MudBlazor.MudGrid>(0);
        __builder.AddAttribute(1, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<global::MudBlazor.MudItem>(2);
            // The xs breakpoint is the smallest, so the 4-column span applies at every screen
            // width, and the three-per-row layout never changes with window size.
            __builder2.AddComponentParameter(3, "xs", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(4));
            __builder2.AddAttribute(4, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenComponent<global::Dorroza.Components.Device.KonButton>(5);
                __builder3.AddComponentParameter(6, "Variant", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Variant.Filled));
                __builder3.AddComponentParameter(7, "Color", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Color.Default));
                // Creating the callback with this as the receiver makes the component re-render
                // after the handler runs. The handlers declare no MouseEventArgs parameter, which
                // the factory accepts for parameterless delegates.
                __builder3.AddComponentParameter(8, "OnClick", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, EditConfigAsync)));
                __builder3.AddComponentParameter(9, "FullWidth", (object)true);
                __builder3.AddComponentParameter(10, "Size", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Size.Large));
                // The Configuration and Logs buttons carry no Style parameter, unlike every later
                // button, so their labels do not get the forced wrapping rule.
                __builder3.AddComponentParameter(11, "Class", (object)"pa-4");
                __builder3.AddAttribute(12, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    // The label comes from the Resources class, so the displayed text follows
                    // whatever that class returns when the frame is built.
                    __builder4.AddContent(13, global::Dorroza.Shell.Dialogs.Sys.Resources.Configuration);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            // Whitespace text between grid items; it creates no element and has no effect on the
            // button layout.
            __builder2.AddMarkupContent(14, "\n    ");
            __builder2.OpenComponent<global::MudBlazor.MudItem>(15);
            __builder2.AddComponentParameter(16, "xs", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(4));
            __builder2.AddAttribute(17, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenComponent<global::Dorroza.Components.Device.KonButton>(18);
                __builder3.AddComponentParameter(19, "Variant", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Variant.Filled));
                __builder3.AddComponentParameter(20, "Color", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Color.Default));
                __builder3.AddComponentParameter(21, "OnClick", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ViewLogsAsync)));
                __builder3.AddComponentParameter(22, "FullWidth", (object)true);
                __builder3.AddComponentParameter(23, "Size", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Size.Large));
                __builder3.AddComponentParameter(24, "Class", (object)"pa-4");
                __builder3.AddAttribute(25, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.AddContent(26, global::Dorroza.Shell.Dialogs.Sys.Resources.Logs);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(27, "\n    ");
            __builder2.OpenComponent<global::MudBlazor.MudItem>(28);
            __builder2.AddComponentParameter(29, "xs", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(4));
            __builder2.AddAttribute(30, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenComponent<global::Dorroza.Components.Device.KonButton>(31);
                __builder3.AddComponentParameter(32, "Variant", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Variant.Filled));
                // The ResetDevice button sets no Color parameter, whereas Configuration, Logs,
                // DeleteFiles and PurgeEvents pass Color.Default explicitly.
                __builder3.AddComponentParameter(33, "OnClick", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ResetDeviceAsync)));
                __builder3.AddComponentParameter(34, "FullWidth", (object)true);
                __builder3.AddComponentParameter(35, "Size", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Size.Large));
                __builder3.AddComponentParameter(36, "Class", (object)"pa-4");
                // Lets a long label wrap over several lines and break inside long words. The
                // !important flag overrides a conflicting white-space rule from the button's own
                // classes, so a narrow 4-column item does not clip its text.
                __builder3.AddComponentParameter(37, "Style", (object)"white-space: normal !important; overflow-wrap: break-word;");
                __builder3.AddAttribute(38, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.AddContent(39, global::Dorroza.Shell.Dialogs.Sys.Resources.ResetDevice);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(40, "\n    ");
            __builder2.OpenComponent<global::MudBlazor.MudItem>(41);
            __builder2.AddComponentParameter(42, "xs", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(4));
            __builder2.AddAttribute(43, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenComponent<global::Dorroza.Components.Device.KonButton>(44);
                __builder3.AddComponentParameter(45, "Variant", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Variant.Filled));
                __builder3.AddComponentParameter(46, "Color", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Color.Default));
                // The button labelled DeleteFiles is wired to PurgeAsync. The next one, labelled
                // PurgeEvents, is wired to PurgeEventsAsync, which adds the wait indicator and the
                // restart.
                __builder3.AddComponentParameter(47, "OnClick", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, PurgeAsync)));
                __builder3.AddComponentParameter(48, "FullWidth", (object)true);
                __builder3.AddComponentParameter(49, "Size", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Size.Large));
                __builder3.AddComponentParameter(50, "Class", (object)"pa-4");
                __builder3.AddComponentParameter(51, "Style", (object)"white-space: normal !important; overflow-wrap: break-word;");
                __builder3.AddAttribute(52, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.AddContent(53, global::Dorroza.Shell.Dialogs.Sys.Resources.DeleteFiles);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(54, "\n    ");
            __builder2.OpenComponent<global::MudBlazor.MudItem>(55);
            __builder2.AddComponentParameter(56, "xs", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(4));
            __builder2.AddAttribute(57, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenComponent<global::Dorroza.Components.Device.KonButton>(58);
                __builder3.AddComponentParameter(59, "Variant", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Variant.Filled));
                __builder3.AddComponentParameter(60, "Color", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Color.Default));
                __builder3.AddComponentParameter(61, "OnClick", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, PurgeEventsAsync)));
                __builder3.AddComponentParameter(62, "FullWidth", (object)true);
                __builder3.AddComponentParameter(63, "Size", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Size.Large));
                __builder3.AddComponentParameter(64, "Class", (object)"pa-4");
                __builder3.AddComponentParameter(65, "Style", (object)"white-space: normal !important; overflow-wrap: break-word;");
                __builder3.AddAttribute(66, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.AddContent(67, global::Dorroza.Shell.Dialogs.Sys.Resources.PurgeEvents);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(68, "\n    ");
            __builder2.OpenComponent<global::MudBlazor.MudItem>(69);
            __builder2.AddComponentParameter(70, "xs", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(4));
            __builder2.AddAttribute(71, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenComponent<global::Dorroza.Components.Device.KonButton>(72);
                __builder3.AddComponentParameter(73, "Variant", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Variant.Filled));
                // SubmitDiagnosticsAsync is bound here; like the remaining KonButtons it omits
                // Color and adds the wrapping Style.
                __builder3.AddComponentParameter(74, "OnClick", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, SubmitDiagnosticsAsync)));
                __builder3.AddComponentParameter(75, "FullWidth", (object)true);
                __builder3.AddComponentParameter(76, "Size", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Size.Large));
                __builder3.AddComponentParameter(77, "Class", (object)"pa-4");
                __builder3.AddComponentParameter(78, "Style", (object)"white-space: normal !important; overflow-wrap: break-word;");
                __builder3.AddAttribute(79, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.AddContent(80, global::Dorroza.Shell.Dialogs.Sys.Resources.SubmitDiagnostics);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(81, "\n    ");
            __builder2.OpenComponent<global::MudBlazor.MudItem>(82);
            __builder2.AddComponentParameter(83, "xs", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(4));
            __builder2.AddAttribute(84, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenComponent<global::Dorroza.Components.Device.KonButton>(85);
                __builder3.AddComponentParameter(86, "Variant", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Variant.Filled));
                // Clicking this runs ApplyPrinterProfilesAsync, which keeps the wait indicator up
                // for the printer call plus three seconds.
                __builder3.AddComponentParameter(87, "OnClick", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ApplyPrinterProfilesAsync)));
                __builder3.AddComponentParameter(88, "FullWidth", (object)true);
                __builder3.AddComponentParameter(89, "Size", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Size.Large));
                __builder3.AddComponentParameter(90, "Class", (object)"pa-4");
                __builder3.AddComponentParameter(91, "Style", (object)"white-space: normal !important; overflow-wrap: break-word;");
                __builder3.AddAttribute(92, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.AddContent(93, global::Dorroza.Shell.Dialogs.Sys.Resources.ApplyPrinterSettings);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            // The kiosk toggle is built only when the platform reports support. Where it is
            // absent, ToggleKioskMode cannot be reached from this screen, and the grid simply has
            // one item fewer.
            if (KioskMode.IsSupported)
            {
                __builder2.OpenComponent<global::MudBlazor.MudItem>(94);
                __builder2.AddComponentParameter(95, "xs", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(4));
                __builder2.AddAttribute(96, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<global::Dorroza.Components.Device.KonButton>(97);
                    __builder3.AddComponentParameter(98, "Variant", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Variant.Filled));
                    __builder3.AddComponentParameter(99, "OnClick", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ToggleKioskMode)));
                    __builder3.AddComponentParameter(100, "FullWidth", (object)true);
                    __builder3.AddComponentParameter(101, "Size", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Size.Large));
                    __builder3.AddComponentParameter(102, "Class", (object)"pa-4");
                    __builder3.AddComponentParameter(103, "Style", (object)"white-space: normal !important; overflow-wrap: break-word;");
                    __builder3.AddAttribute(104, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        // The label reflects kiosk state at render time: DisableKioskMode while
                        // enabled, EnableKioskMode otherwise. The two branches use different
                        // sequence numbers, 105 and 106, so the diff treats a change of state as
                        // replacing the text frame.
                        if (KioskMode.IsEnabled)
                        {
                            __builder4.AddContent(105, global::Dorroza.Shell.Dialogs.Sys.Resources.DisableKioskMode);
                        }
                        else
                        {
                            __builder4.AddContent(106, global::Dorroza.Shell.Dialogs.Sys.Resources.EnableKioskMode);
                        }
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
            // Both flags must be true. For example, ShowFinishAll left at its default of true with
            // FunctionsConfiguration.FinishAll false still omits the item, and the following items
            // move up to fill its grid slot.
            if (ShowFinishAll && FunctionsConfiguration.FinishAll)
            {
                __builder2.OpenComponent<global::MudBlazor.MudItem>(107);
                __builder2.AddComponentParameter(108, "xs", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(4));
                __builder2.AddAttribute(109, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    // No click handler from this component is passed to FinishAllOrdersButton;
                    // only Class, Style and FullWidth are set, matching the padding and wrapping
                    // of the neighbouring buttons.
                    __builder3.OpenComponent<global::Dorroza.Shell.Components.Buttons.FinishAllOrdersButton>(110);
                    __builder3.AddComponentParameter(111, "Class", (object)"pa-4");
                    __builder3.AddComponentParameter(112, "Style", (object)"white-space: normal !important; overflow-wrap: break-word;");
                    __builder3.AddComponentParameter(113, "FullWidth", (object)true);
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
            // Governed by the ShowDisableUI parameter alone, with no configuration or platform
            // check.
            if (ShowDisableUI)
            {
                __builder2.OpenComponent<global::MudBlazor.MudItem>(114);
                __builder2.AddComponentParameter(115, "xs", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(4));
                __builder2.AddAttribute(116, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    // Uses DelayButton instead of KonButton, with the same layout parameters as
                    // the other buttons.
                    __builder3.OpenComponent<global::Dorroza.Shell.Components.Buttons.DelayButton>(117);
                    __builder3.AddComponentParameter(118, "Variant", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Variant.Filled));
                    // DisableUI closes the cascaded dialog, so this item belongs in dialog hosts;
                    // a parent that renders the component elsewhere can hide it by passing
                    // ShowDisableUI as false.
                    __builder3.AddComponentParameter(119, "OnClick", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, DisableUI)));
                    __builder3.AddComponentParameter(120, "FullWidth", (object)true);
                    __builder3.AddComponentParameter(121, "Size", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Size.Large));
                    __builder3.AddComponentParameter(122, "Class", (object)"pa-4");
                    __builder3.AddComponentParameter(123, "Style", (object)"white-space: normal !important; overflow-wrap: break-word;");
                    __builder3.AddAttribute(124, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.AddContent(125, global::Dorroza.Shell.Dialogs.Sys.Resources.DisableUI);
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
            // The shutdown button is unconditional and always follows the optional items, so its
            // grid position shifts with how many of them are shown.
            __builder2.OpenComponent<global::MudBlazor.MudItem>(126);
            __builder2.AddComponentParameter(127, "xs", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(4));
            __builder2.AddAttribute(128, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenComponent<global::Dorroza.Components.Device.KonButton>(129);
                __builder3.AddComponentParameter(130, "Variant", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Variant.Filled));
                // Exit is synchronous and returns nothing, so the callback finishes as soon as the
                // handler call returns.
                __builder3.AddComponentParameter(131, "OnClick", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Exit)));
                __builder3.AddComponentParameter(132, "FullWidth", (object)true);
                __builder3.AddComponentParameter(133, "Size", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Size.Large));
                __builder3.AddComponentParameter(134, "Class", (object)"pa-4");
                __builder3.AddComponentParameter(135, "Style", (object)"white-space: normal !important; overflow-wrap: break-word;");
                __builder3.AddAttribute(136, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.AddContent(137, global::Dorroza.Shell.Dialogs.Sys.Resources.ShutDownApplication);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            // Static whitespace between the shutdown and bug-report items; it does not affect the
            // grid.
            __builder2.AddMarkupContent(138, "\n    \n    ");
            __builder2.OpenComponent<global::MudBlazor.MudItem>(139);
            __builder2.AddComponentParameter(140, "xs", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(4));
            __builder2.AddAttribute(141, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenComponent<global::Dorroza.Components.Device.KonButton>(142);
                __builder3.AddComponentParameter(143, "Variant", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Variant.Filled));
                __builder3.AddComponentParameter(144, "OnClick", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, GenerateBugReport)));
                __builder3.AddComponentParameter(145, "FullWidth", (object)true);
                __builder3.AddComponentParameter(146, "Size", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::MudBlazor.Size.Large));
                // Disabled is the negation of IsSupported, evaluated on each render. Where bug
                // reports are unsupported, the button is still rendered and keeps its grid slot,
                // unlike the kiosk toggle, which is left out entirely.
                __builder3.AddComponentParameter(147, "Disabled", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(!BugReportGenerator.IsSupported));
                __builder3.AddComponentParameter(148, "Class", (object)"pa-4");
                __builder3.AddComponentParameter(149, "Style", (object)"white-space: normal !important; overflow-wrap: break-word;");
                __builder3.AddAttribute(150, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.AddContent(151, global::Dorroza.Shell.Dialogs.Sys.Resources.GenerateBugReport);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
    }
/// <summary>
/// Blazor assigns injected properties before the component's first render and throws if a service
/// is not registered. The default! initialiser only silences nullable warnings for the moment
/// before injection.
/// </summary>
[global::Microsoft.AspNetCore.Components.InjectAttribute] private global::Dorroza.Application.Diagnostics.IBugReportGenerator BugReportGenerator { get; set; } = default!;
[global::Microsoft.AspNetCore.Components.InjectAttribute] private global::Dorroza.Shell.Handlers.IExitApplicationHandler ExitApplicationHandler { get; set; } = default!;
/// <summary>
/// Read only in the finish-all condition during rendering; changes to it show up on the next render
/// of this component.
/// </summary>
[global::Microsoft.AspNetCore.Components.InjectAttribute] private global::Dorroza.Shell.Configuration.FunctionsConfiguration FunctionsConfiguration { get; set; } = default!;
/// <summary>
/// Shared by ApplyPrinterProfilesAsync, with a message, and PurgeEventsAsync, without one; each
/// disposes the returned scope to end its wait.
/// </summary>
[global::Microsoft.AspNetCore.Components.InjectAttribute] private global::Dorroza.Components.Device.IWaitService WaitService { get; set; } = default!;
[global::Microsoft.AspNetCore.Components.InjectAttribute] private global::Dorroza.State.Services.IStateService StateService { get; set; } = default!;
[global::Microsoft.AspNetCore.Components.InjectAttribute] private global::MudBlazor.ISnackbar Snackbar { get; set; } = default!;
[global::Microsoft.AspNetCore.Components.InjectAttribute] private global::Dorroza.Shell.Handlers.IResetDeviceHandler ResetDeviceHandler { get; set; } = default!;
[global::Microsoft.AspNetCore.Components.InjectAttribute] private global::Dorroza.Shell.Handlers.IPurgeHandler PurgeHandler { get; set; } = default!;
[global::Microsoft.AspNetCore.Components.InjectAttribute] private global::Dorroza.Printing.IPrintingService PrintingService { get; set; } = default!;
[global::Microsoft.AspNetCore.Components.InjectAttribute] private global::Microsoft.Extensions.Logging.ILogger<global::Dorroza.Shell.Dialogs.Sys.AdministrationContainer> Logger { get; set; } = default!;
[global::Microsoft.AspNetCore.Components.InjectAttribute] private global::Dorroza.Shell.Services.ILayoutService LayoutService { get; set; } = default!;
/// <summary>
/// Read for IsSupported and IsEnabled on every render and changed only through ToggleKioskMode.
/// </summary>
[global::Microsoft.AspNetCore.Components.InjectAttribute] private global::Dorroza.Application.IKioskMode KioskMode { get; set; } = default!;
[global::Microsoft.AspNetCore.Components.InjectAttribute] private global::MudBlazor.IDialogService DialogService { get; set; } = default!;
[global::Microsoft.AspNetCore.Components.InjectAttribute] private global::Dorroza.Shell.Handlers.IDiagnosticSubmissionHandler DiagnosticSubmissionHandler { get; set; } = default!;
[global::Microsoft.AspNetCore.Components.InjectAttribute] private global::Dorroza.Diagnostic.IDiagnosticService DiagnosticService { get; set; } = default!;
[global::Microsoft.AspNetCore.Components.InjectAttribute] private global::Dorroza.Shell.Handlers.IEditAppSettingsHandler EditAppSettingsHandler { get; set; } = default!;
/// <summary>
/// Used only by PurgeEventsAsync, after the purge has finished and the wait scope is closed.
/// </summary>
[global::Microsoft.AspNetCore.Components.InjectAttribute] private global::Dorroza.Application.Restart.IApplicationRestarter ApplicationRestarter { get; set; } = default!;
[global::Microsoft.AspNetCore.Components.InjectAttribute] private global::Dorroza.Application.IApplicationDirectories ApplicationDirectories { get; set; } = default!;
    /// <summary>
    /// Defaults to true, so the disable-UI button appears unless the parent passes false.
    /// </summary>
    [Parameter]
    public bool ShowDisableUI { get; set; } = true;

    /// <summary>
    /// Defaults to true, but it only allows the finish-all button. FunctionsConfiguration.FinishAll
    /// must also be true before the item is built.
    /// </summary>
    [Parameter]
    public bool ShowFinishAll { get; set; } = true;
#endregion Lifecycle
}
