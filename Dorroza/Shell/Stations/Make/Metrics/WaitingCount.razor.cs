/*
 * Shows how many make items are waiting at a station and opens a dialog of pending items when
 * asked. A calculator is created for the station and its Changed event triggers a debounced
 * re-render. On teardown the handler is removed and the calculator is disposed. The style helpers
 * give a positive count a highlighted look and a zero count a dimmed one.
 */
using Dorroza.Shell.Calculators;
using Dorroza.Shell.Stations.Make.Dialogs;
using Dorroza.Shell.Components;
using MudBlazor;
using Dorroza.Shell.Constants;

namespace Dorroza.Shell.Stations.Make.Metrics;

public partial class WaitingCount : BaseComponent
{
    [Inject]
    private IWaitingMakeItemsCalculatorFactory WaitingMakeItemsCalculatorFactory { get; set; }

    [Inject]
    private IDialogService DialogService { get; set; }

    [Parameter]
    public int Station { get; set; }

    private IWaitingMakeItemsCalculator _calculator;

    protected override void OnInitialized()
    {
        _calculator = WaitingMakeItemsCalculatorFactory.Create(Station);

        _calculator.Changed += OnChanged;

        base.OnInitialized();
    }

    public override void Dispose()
    {
        _calculator.Changed -= OnChanged;
        _calculator.Dispose();

        base.Dispose();
    }

    private void OnChanged()
    {
        ReRenderDebounced();
    }

    private string GetContainerStyle(int value)
    {
        var style = "border-radius: 16px;";

        // Only a positive count gets the primary background, while zero or a negative value keeps
        // just the rounded border.
        if (value > 0)
        {
            return style + "background-color: var(--mud-palette-primary);";
        }

        return style;

    }

    private string GetCountStyle(int value)
    {
        var style = "margin: 0px; padding: 0px; line-height: 1;";

        // Zero dims the number. Any other value, including a negative one that has no background,
        // is drawn white.
        if (value == 0)
        {
            return style + "opacity: 0.25;";
        }

        return style + "color: #fff;";
    }

    private string GetLabelStyle(int value)
    {
        if (value == 0)
        {
            return "";
        }

        return "color: #fff;";
    }

    /// <summary>
    /// The dialog receives Pending mode under the name Mode, and the method waits for the dialog to
    /// close without using its result.
    /// </summary>
    private async Task OpenPending()
    {
        var parameters = new DialogParameters
        {
            {"Mode", MakeItemsDialog.DisplayMode.Pending}
        };

        var dialog = await DialogService.ShowAsync<MakeItemsDialog>(null, parameters,
            DialogConstants.OptionsBlurred);

        await dialog.Result;
    }
}
