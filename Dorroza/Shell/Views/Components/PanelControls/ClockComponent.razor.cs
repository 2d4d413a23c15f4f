/*
 * Shows the current time in a styled panel, refreshed by a one-second timer that the constructor
 * starts. Each tick stores the current time and asks for a re-render, and CurrentTime formats that
 * stored value with or without seconds, depending on the settings.
 */
using System;
using System.Timers;
using Microsoft.AspNetCore.Components;
using Dorroza.Shell.TemporarySettings.PanelControls;
using Dorroza.Shell.Views.Bases;

namespace Dorroza.Shell.Views.Components.PanelControls;

public partial class ClockComponent : BaseComponent
{
    private readonly System.Timers.Timer _timer;

    [Parameter]
    public Clock Settings { get; set; } = null!;

    public string Style => GetContainerStyle(Settings) + GetFontStyle(Settings.Font) + GetBorderStyle(Settings.Border);
    
    public string ContainerStyle => GetContainerStyle(Settings);

    public string CurrentTime
    {
        get
        {
            // With seconds, a stored time of 14:05:07 becomes "2:05:07" plus the AM/PM designator;
            // without seconds, it becomes "2:05" plus the designator.
            string displayFormat = Settings.ShowSeconds ? "h:mm:ss tt" : "h:mm tt";
            return _dateTime.ToString(displayFormat);
        }
    }
    
    private DateTimeOffset _dateTime = DateTimeOffset.Now;

    public ClockComponent()
    {
        _timer = new System.Timers.Timer(TimeSpan.FromSeconds(1).TotalMilliseconds);
        _timer.Elapsed += _timer_Elapsed;
        _timer.Start();
    }

    private void _timer_Elapsed(object sender, ElapsedEventArgs e)
    {
        _dateTime = DateTimeOffset.Now;
        
        // Elapsed is raised on a thread-pool thread, so the re-render goes through InvokeAsync
        // instead of calling StateHasChanged directly.
        InvokeAsync(StateHasChanged);
    }
}
