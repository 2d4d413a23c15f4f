/*
 * Tracks the most recent scan so it can be shown and then cleared. The scan handler's Processing
 * event marks a scan as under way and bumps a version counter. Its Processed event stores the
 * result and schedules a reset 2500 ms later. The version captured at that moment lets a newer
 * scan stop an older pending reset. Handlers are attached in OnInitialized, and Dispose removes
 * them and cancels any pending reset.
 */
using Dorroza.Shell.Components;
using Dorroza.Shell.Handlers.Scanning;
using Dorroza.Shell.Stations.Make.Services;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Dorroza.Shell.Stations.Make;
public partial class FinishOnlyScanResult : BaseComponent
{
    private bool _processing = false;
    private bool _processed = false;
    private ScanResult? _result;
    
    /// <summary>
    /// Incremented once per Processing event and compared by the scheduled reset to detect that a
    /// newer scan has started since the result was stored.
    /// </summary>
    private int _scanVersion = 0;
    private Guid? _taskId;

    [Inject]
    ICurrentMakeStation CurrentMakeStation { get; set; } = default!;

    [Inject]
    IActionScheduler ActionScheduler { get; set; } = default!;

    [Inject]
    IScanHandler ScanHandler { get; set; } = default!;

    protected override void OnInitialized()
    {
        base.OnInitialized();

        ScanHandler.Processed += ScanProcessed;
        ScanHandler.Processing += ScanProcessing;
    }

    public override void Dispose()
    {
        ScanHandler.Processed -= ScanProcessed;
        ScanHandler.Processing -= ScanProcessing;

        // Cancels the pending reset so its callback does not touch this component after disposal.
        ActionScheduler.Cancel(_taskId);

        base.Dispose();
    }

    private Task ScanProcessing()
    {
        Interlocked.Increment(ref _scanVersion);
        
        _processed = false;
        _processing = true;

        // The handler events may arrive off the renderer's context, so the re-render is marshalled
        // through InvokeAsync.
        InvokeAsync(StateHasChanged);
        return Task.CompletedTask;
    }

    private Task ScanProcessed(ScanResult result, ScanContext context)
    {
        // Drops the previous scan's pending reset, so only the latest result schedules a clear.
        ActionScheduler.Cancel(_taskId);
        int version = _scanVersion;

        _processing = false;
        _processed = true;

        _result = result;

        InvokeAsync(StateHasChanged);

        _taskId = ActionScheduler.RunAt(DateTimeOffset.Now.AddMilliseconds(2500), () => 
        {
            // With version captured as 3, a Processing event before the timer fires raises
            // _scanVersion to 4, so 3 != 4 and the newer scan's display is left alone.
            if (version == _scanVersion)
            {
                ResetAsync();
            }
        });

        return Task.CompletedTask;
    }

    private void ResetAsync()
    {
        _processed = false;
        _processing = false;
        _result = null;

        InvokeAsync(StateHasChanged);
    }
}
