namespace Dorroza.Shell.Services;

/// <summary>
/// Passes each triggered sound to the subscribed audio players.
/// </summary>
internal class SoundService : ISoundService
{
    public event Action<Sound>? Triggered;

    public void Trigger(Sound sound) => Triggered?.Invoke(sound);
}
