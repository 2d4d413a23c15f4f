/*
 * Plays short sounds in the browser when the sound service raises its Triggered event. On first
 * render it imports its JavaScript module and only then subscribes, so the handler never runs
 * before the module is set. Each event is dropped while the finish-all service is running or when
 * the device settings turn that sound off. Otherwise the handler builds a path under the
 * assembly's static content and calls the module's playSound function. Disposal unsubscribes first
 * and then releases the module.
 */
using Dorroza.Shell.Services;
using Dorroza.Shell.Utilities;
using Microsoft.JSInterop;

namespace Dorroza.Shell.Components;

public class AudioPlayer : ComponentBase, IAsyncDisposable
{
    [Inject]
    private ILogger<AudioPlayer> Logger { get; set; } = default!;

    [Inject]
    private IJSRuntime JS { get; set; } = default!;

    [Inject]
    private ISoundService SoundService { get; set; } = default!;

    [Inject]
    private ICurrentDevice CurrentDevice { get; set; } = default!;

    [Inject]
    private IFinishAllService FinishAllService { get; set; } = default!;

    private IJSObjectReference _module = default!;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            _module = await JS.InvokeAsync<IJSObjectReference>("import", $"./_content/{AssemblyUtility.Name}/js/Components/AudioPlayer.js");
            SoundService.Triggered += OnSoundTriggered;
        }
    }

    public async ValueTask DisposeAsync()
    {
        // Unsubscribing first stops further events from reaching a module that is being released.
        SoundService.Triggered -= OnSoundTriggered;

        if (_module != null)
        {
            // Any exception from releasing the module is ignored, so disposal still finishes and
            // the field is cleared.
            try
            {
                await _module.DisposeAsync();
            }
            catch
            {
            }

            _module = null;
        }
    }

    private void OnSoundTriggered(Sound sound)
    {
        if (FinishAllService.Running)
        {
            return;
        }

        if (!Enabled(sound))
        {
            return;
        }

        var soundLocation = $"/_content/{AssemblyUtility.Name}/sounds/{sound.Filename()}";

        Logger.LogDebug("Playing sound at {FileName}", soundLocation);

        try
        {
            _module.InvokeVoidAsync("playSound", soundLocation);
        }
        catch (JSException)
        {
            Logger.LogWarning("Error playing sound at {FileName}", soundLocation);
        }
    }

    /// <summary>
    /// When the device has no settings, every sound plays. A Sound value outside the five listed
    /// cases throws ArgumentOutOfRangeException.
    /// </summary>
    private bool Enabled(Sound sound)
    {
        if (CurrentDevice.Settings == null)
        {
            return true;
        }

        return sound switch
        {
            Sound.WorkReady => CurrentDevice.Settings.SoundWorkReady,
            Sound.SystemMessage => CurrentDevice.Settings.SoundSystemMessage,
            Sound.ScanError => CurrentDevice.Settings.SoundScanError,
            Sound.ScanSuccess => CurrentDevice.Settings.SoundScanSuccess,
            Sound.ScanWarning => CurrentDevice.Settings.SoundScanWarning,
            _ => throw new ArgumentOutOfRangeException(nameof(sound), sound, null)
        };
    }
}
