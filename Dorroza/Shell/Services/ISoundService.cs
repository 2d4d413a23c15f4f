namespace Dorroza.Shell.Services;

/// <summary>
/// Asks the audio player to play a sound.
/// </summary>
internal interface ISoundService
{
    event Action<Sound>? Triggered;

    void Trigger(Sound sound);
}
