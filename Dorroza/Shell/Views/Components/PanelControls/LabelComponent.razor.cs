using Microsoft.AspNetCore.Components;
using Dorroza.Shell.Services.UI;
using Dorroza.Shell.TemporarySettings.PanelControls;

namespace Dorroza.Shell.Views.Components.PanelControls;

public partial class LabelComponent : IDisposable
{
    [Inject]
    public IOrderingUIState OrderingUIState { get; set; } = null!;

    [Parameter]
    public Label Settings { get; set; } = null!;

    // Subscribe to the shared state once per component instance.
    protected override void OnInitialized()
    {
        base.OnInitialized();

        // Handlers are named methods added once per instance, so Dispose can remove them.
        OrderingUIState.CurrentPartyChanged += OnCurrentPartyChanged;
        OrderingUIState.CurrentOrderChanged += OnCurrentOrderChanged;
        OrderingUIState.CurrentOrderUpdated += OnCurrentOrderUpdated;
        OrderingUIState.UIUpdated += OnUIUpdated;
    }

    private void OnCurrentPartyChanged(object? s, CurrentPartyChangedEventArgs e) => UpdateParameterizedElements();

    private void OnCurrentOrderChanged(object? s, CurrentOrderChangedEventArgs e) => UpdateParameterizedElements();

    private void OnCurrentOrderUpdated(object? s, CurrentOrderUpdatedEventArgs e)
    {
        // Only the default update type refreshes the text; other order updates are ignored
        // here.
        if (e.Type == default)
        {
            UpdateParameterizedElements();
        }
    }

    private void OnUIUpdated(object? s, UIUpdatedEventArgs e)
    {
        if (e.Type == UIUpdateType.Quantity)
        {
            UpdateParameterizedElements();
        }
    }

    // Removes the handlers so a disposed label is no longer kept alive or updated.
    public void Dispose()
    {
        OrderingUIState.CurrentPartyChanged -= OnCurrentPartyChanged;
        OrderingUIState.CurrentOrderChanged -= OnCurrentOrderChanged;
        OrderingUIState.CurrentOrderUpdated -= OnCurrentOrderUpdated;
        OrderingUIState.UIUpdated -= OnUIUpdated;
    }

    // When the settings change, then update the UI.
    protected override void OnParametersSet()
    {
        base.OnParametersSet();

        UpdateParameterizedElements();
    }

    public string ContainerStyle => GetContainerStyle(Settings);

    public string TextToDisplay { get; set; } = null!;

    public string Style => GetContainerStyle(Settings) + GetFontStyle(Settings.Font) + GetBorderStyle(Settings.Border);

    // Replaces the placeholders in the label text with the current values.
    private void UpdateParameterizedElements()
    {
        string employeeToken = "%CurrentEmployeeDisplayName%";
        string queueToken = "%CurrentQueue%";
        string destinationToken = "%OrderDestination%";
        string quantityToken = "%Quantity%";

        // Each token branch below replaces within TextToDisplay, so all matching tokens are
        // replaced.
        TextToDisplay = Settings.Text;

        if (Settings.Text.Contains(destinationToken))
        {
            var orderView = OrderingUIState.GetCurrentOrderView();
            if (orderView == null)
            {
                // With no current order the whole label is blanked, not just the destination
                // token; a missing destination leaves the raw text.
                TextToDisplay = string.Empty;
            }
            else
            {
                var destination = SettingsService.GetDestination(orderView.DestinationId);
                if (destination != null)
                {
                    // Replace here ignores case using the current culture, so "%orderdestination%"
                    // also matches.
                    TextToDisplay = TextToDisplay.Replace(destinationToken, destination.Name, true, null);
                }
            }

            InvokeAsync(StateHasChanged);
        }

        if (Settings.Text.Contains(quantityToken))
        {
            TextToDisplay = TextToDisplay.Replace(quantityToken, OrderingUIState.Quantity.ToString(), true, null);
            InvokeAsync(StateHasChanged);
        }

        if (Settings.Text.Contains(employeeToken))
        {
            // Shows the first configured employee, whom the validation helper also takes as the
            // current one; with no employees configured the token is replaced by empty text.
            var employee = SettingsService.GetEmployees().FirstOrDefault();
            TextToDisplay = TextToDisplay.Replace(employeeToken, employee?.Name, true, null);
            InvokeAsync(StateHasChanged);
        }

        if (Settings.Text.Contains(queueToken))
        {
            // With no current queue, or an unknown queue id, the token is replaced by empty text.
            string? queueName = string.Empty;
            if (OrderingUIState.CurrentQueueId.HasValue)
            {
                queueName = SettingsService.GetQueue(OrderingUIState.CurrentQueueId.Value)?.Name;
            }

            TextToDisplay = TextToDisplay.Replace(queueToken, queueName, true, null);
            InvokeAsync(StateHasChanged);
        }
    }
}
