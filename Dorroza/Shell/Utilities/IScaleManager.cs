namespace Dorroza.Shell.Utilities;

/// <summary>
/// The display scale of the screen.
/// </summary>
internal interface IScaleManager
{
    event EventHandler<int>? ScaleChanged;
    bool ScaleAffectsPixels { get; set; }
    int Scale { get; set; }
    int AdjustToScale(int pixels);
}
