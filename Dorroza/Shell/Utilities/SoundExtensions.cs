namespace Dorroza.Shell.Utilities;

internal static class SoundExtensions
{
    /// <summary>
    /// The file of the sound under wwwroot/sounds, named after the sound.
    /// </summary>
    public static string Filename(this Sound sound) => $"{sound}.mp3";
}
