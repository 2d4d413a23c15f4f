/*
 * Code-behind for a component that labels one workflow timestamp. GetLabel picks a localized label
 * from TimeType and from whether Time is set: a recorded time gives the past-tense word, and no
 * time gives the imperative.
 */
namespace Dorroza.Shell.Components.Items;

using Microsoft.AspNetCore.Components;
using MudBlazor;

public partial class ItemWorkflowTime : ComponentBase
{
    public enum TimeTypeOption
    {
        Ready,
        Release,
        Start,
        Finish
    }

    [Parameter]
    public DateTimeOffset? Time { get; set; }
    [Parameter]
    public DateTimeOffset ExpectedTime { get; set; }
    [Parameter]
    public TimeTypeOption TimeType { get; set; }
    [Parameter]
    public bool IsLast { get; set; }

    private string GetLabel()
    {
        switch (TimeType)
        {
            case TimeTypeOption.Ready:
                // Both branches return the same text, so Ready reads the same whether or not a
                // time is recorded.
                return Time is not null ? Resources.Ready : Resources.Ready;
            case TimeTypeOption.Release:
                return Time is not null ? Resources.Released : Resources.Release;
            case TimeTypeOption.Start:
                return Time is not null ? Resources.Started : Resources.Start;
            case TimeTypeOption.Finish:
                return Time is not null ? Resources.Finished : Resources.Finish;
        }
        // Reached only for a TimeType outside the four named members, such as an integer cast to
        // the enum.
        return "";
    }
}
