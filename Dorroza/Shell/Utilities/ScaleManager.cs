/*
 * Holds a percentage scale that starts at 100, raising ScaleChanged only when the value really
 * changes. It also converts pixel counts to unscaled units.
 */
namespace Dorroza.Shell.Utilities;

internal class ScaleManager : IScaleManager
{
    private int _scale = 100;

    public event EventHandler<int>? ScaleChanged;

    public bool ScaleAffectsPixels { get; set; }

    public int Scale
    {
        get => _scale;
        set
        {
            if (_scale == value)
                return;

            _scale = value;

            ScaleChanged?.Invoke(this, value);
        }
    }

    public int AdjustToScale(int pixels)
    {
        if (_scale == 100)
            return pixels;

        // At scale 125, 500 pixels gives 400.
        return (int)(pixels / (_scale / (decimal)100));
    }
}
