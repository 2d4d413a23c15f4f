/*
 * Lists every device from IDeviceDetailsProvider in a two-column table. The left column shows
 * details with the IP address; the right shows the version, with a small error icon when that
 * version is lower than the highest version in the list. An empty list renders a centered warning
 * alert instead of the table. The list is fetched again on every render, and renders are triggered
 * by DeviceStatusesChanged from IDeviceStatusService. That service is initialized and subscribed
 * to in OnInitialized and unsubscribed from in Dispose.
 */
using Dorroza.Components.Device;
using Dorroza.Devices.Peering;
using Dorroza.Shell.Components.Display;
using Dorroza.Shell.Providers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Dorroza.Shell.Dialogs.Sys;

public class DevicesContainer : ComponentBase, IDisposable
{
    [Inject] private IDeviceStatusService DeviceStatusService { get; set; } = null!;
    [Inject] private IDeviceDetailsProvider DeviceDetailsProvider { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Called inside BuildRenderTree, so each re-render asks the provider again rather than
        // reusing an earlier result.
        List<DeviceDetails> devices = DeviceDetailsProvider.GetDevices();
        // Computed before the empty check. Because Version values can be null, Enumerable.Max
        // skips null entries and returns null for an empty list instead of throwing, and the empty
        // branch returns before the value is used. Example: versions 1.2.0, 1.3.0 and null give
        // 1.3.0.
        Version maxVersion = devices.Max(i => i.Version);

        // For an empty list, the NoDevicesFound text is shown in a centered, outlined warning
        // alert, and the early return keeps the table from being built.
        if (devices.Count == 0)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "style", "text-align: center;");
            __builder.OpenComponent<MudAlert>(2);
            __builder.AddComponentParameter(3, "Severity", (object)Severity.Warning);
            __builder.AddComponentParameter(4, "Variant", (object)Variant.Outlined);
            __builder.AddComponentParameter(5, "Style", "margin: 80px 100px;");
            __builder.AddComponentParameter(6, "ContentAlignment", (object)HorizontalAlignment.Center);
            __builder.AddComponentParameter(7, "Class", "d-inline-flex");
            __builder.AddAttribute(8, "ChildContent", (RenderFragment)delegate (RenderTreeBuilder __builder2)
            {
                __builder2.AddContent(9, Resources.NoDevicesFound);
            });
            __builder.CloseComponent();
            __builder.CloseElement();
            return;
        }

        __builder.OpenComponent<MudPaper>(10);
        __builder.AddComponentParameter(11, "Elevation", 0);
        __builder.AddComponentParameter(12, "Outlined", true);
        __builder.AddComponentParameter(13, "Class", "px-4");
        __builder.AddAttribute(14, "ChildContent", (RenderFragment)delegate (RenderTreeBuilder __builder2)
        {
            __builder2.OpenComponent<MudTable<DeviceDetails>>(15);
            __builder2.AddComponentParameter(16, "Items", (IEnumerable<DeviceDetails>)devices);
            __builder2.AddComponentParameter(17, "Elevation", 0);
            // In the header row the first column has no title and the second shows the
            // Resources.Version text.
            __builder2.AddAttribute(18, "HeaderContent", (RenderFragment)(__builder3 =>
            {
                __builder3.OpenComponent<MudTh>(19);
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(20, "\n                ");
                __builder3.OpenComponent<MudTh>(21);
                __builder3.AddAttribute(22, "ChildContent", (RenderFragment)(__builder4 =>
                {
                    __builder4.AddContent(23, Resources.Version);
                }));
                __builder3.CloseComponent();
            }));
            __builder2.AddAttribute(24, "RowTemplate", (RenderFragment<DeviceDetails>)(context => __builder3 =>
            {
                __builder3.OpenComponent<MudTd>(25);
                __builder3.AddAttribute(26, "ChildContent", (RenderFragment)(__builder4 =>
                {
                    __builder4.OpenComponent<MudText>(27);
                    __builder4.AddComponentParameter(28, "Typo", (object)Typo.body2);
                    __builder4.AddAttribute(29, "ChildContent", (RenderFragment)(__builder5 =>
                    {
                        // KonDeviceDetails receives the whole row item and is asked to include the
                        // IP address.
                        __builder5.OpenComponent<KonDeviceDetails>(30);
                        __builder5.AddComponentParameter(31, "Value", (object)context);
                        __builder5.AddComponentParameter(32, "ShowIpAddress", true);
                        __builder5.CloseComponent();
                    }));
                    __builder4.CloseComponent();
                }));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(33, "\n                ");
                __builder3.OpenComponent<MudTd>(34);
                __builder3.AddAttribute(35, "ChildContent", (RenderFragment)(__builder4 =>
                {
                    // Disabled devices and devices without a version get an empty version cell, so
                    // the comparison below never sees a null row version.
                    if (context.Enabled && context.Version != null)
                    {
                        __builder4.OpenComponent<MudStack>(36);
                        __builder4.AddComponentParameter(37, "Row", true);
                        __builder4.AddComponentParameter(38, "Spacing", 1);
                        __builder4.AddComponentParameter(39, "AlignItems", (object)AlignItems.End);
                        __builder4.AddAttribute(40, "ChildContent", (RenderFragment)(__builder5 =>
                        {
                            __builder5.OpenComponent<MudText>(41);
                            __builder5.AddComponentParameter(42, "Typo", (object)Typo.body2);
                            __builder5.AddAttribute(43, "ChildContent", (RenderFragment)(__builder6 =>
                            {
                                __builder6.AddContent(44, context.Version.ToFormattedString());
                            }));
                            __builder5.CloseComponent();
                            // This marks devices behind the newest version in the list. With 1.2.0
                            // and 1.3.0 present, maxVersion is 1.3.0, so the 1.2.0 row gets the
                            // small error-colored icon. When every device has the same version, no
                            // row is marked.
                            if (context.Version < maxVersion)
                            {
                                __builder5.OpenComponent<MudIcon>(45);
                                __builder5.AddComponentParameter(46, "Icon",
                                    (object)"<path d=\"M12 5.99L19.53 19H4.47L12 5.99M12 2L1 21h22L12 2zm1 14h-2v2h2v-2zm0-6h-2v4h2v-4z\"/>");
                                __builder5.AddComponentParameter(47, "Size", (object)Size.Small);
                                __builder5.AddComponentParameter(48, "Color", (object)Color.Error);
                                __builder5.CloseComponent();
                            }
                        }));
                        __builder4.CloseComponent();
                    }
                }));
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();
        });
        __builder.CloseComponent();
    }

    /// <summary>
    /// The status service is initialized before the handler is attached, and the subscription lasts
    /// until Dispose.
    /// </summary>
    protected override void OnInitialized()
    {
        DeviceStatusService.Initialize();
        DeviceStatusService.DeviceStatusesChanged += OnDeviceStatusesChanged;
    }

    /// <summary>
    /// The event may arrive outside the renderer's context, so StateHasChanged is queued through
    /// InvokeAsync and its task is discarded. The render it triggers reloads the device list from
    /// the provider.
    /// </summary>
    private void OnDeviceStatusesChanged(object? sender, EventArgs e)
    {
        _ = InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Removing the handler stops the service from triggering renders of this component after
    /// disposal and from keeping it referenced.
    /// </summary>
    public void Dispose()
    {
        DeviceStatusService.DeviceStatusesChanged -= OnDeviceStatusesChanged;
    }
}
