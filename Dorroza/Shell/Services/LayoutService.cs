using Dorroza.Shell.Utilities;
using Dorroza.Threading;

namespace Dorroza.Shell.Services;

/// <summary>
///     Has the responsibility of handling layout events on the device.
/// </summary>
/// <remarks>
///     Initializes a new instance of the <see cref="LayoutService"/> class with the specified debouncer factory and scale manager.
/// </remarks>
/// <param name="debouncerFactory">
///     The <see cref="IDebouncerFactory"/> instance.
/// </param>
/// <param name="scaleManager">
///     The <see cref="IScaleManager"/> instance.
/// </param>
internal class LayoutService(IDebouncerFactory debouncerFactory, IScaleManager scaleManager) : ILayoutService
{
    private readonly IDebouncer _debouncer = debouncerFactory.Create();
    private readonly IScaleManager _scaleManager = scaleManager;
    /// <summary>
    /// Used until Initialized supplies a scaled container height.
    /// </summary>
    private int _containerHeight = 734;
    private int _windowHeight;
    private int _windowWidth;

    public int ContainerHeight => _containerHeight;
    public bool DarkMode { get; set; }
    public bool UIDisabled { get; private set; }
    public int WindowHeight => _windowHeight;
    public int WindowWidth => _windowWidth;

    public event Action? LayoutInitialized;
    public event Action? LayoutChanged;

    /// <summary>
    ///     Disposes of the debouncer instance.
    /// </summary>
    public void Dispose()
    {
        _debouncer.Dispose();
    }

    /// <inheritdoc />
    public void DisableUI()
    {
        UIDisabled = true;
        InvokeLayoutChanged();
    }

    /// <inheritdoc />
    public void EnableUI()
    {
        UIDisabled = false;
        InvokeLayoutChanged();
    }

    /// <inheritdoc />
    public void SetWindowSize(int height, int width)
    {
        // The first size report only records dimensions; layout change fires only once both were
        // non-zero and one has changed.
        var initializing = _windowHeight == 0 || _windowWidth == 0;
        if (height != _windowHeight || width != _windowWidth)
        {
            _windowHeight = height;
            _windowWidth = width;
            if (!initializing)
            {
                InvokeLayoutChanged();
            }
        }
    }

    /// <inheritdoc />
    public void InvokeLayoutChanged()
    {
        // Calls within 1000 ms of each other collapse into a single LayoutChanged.
        _debouncer.Debounce(1000, () =>
        {
            LayoutChanged?.Invoke();
        });
    }

    /// <inheritdoc />
    public void Initialized(int containerHeight)
    {
        // The raw height is converted through the scale manager before it is stored.
        _containerHeight = _scaleManager.AdjustToScale(containerHeight);
        LayoutInitialized?.Invoke();
    }

    /// <summary>
    /// Raises the event without changing the stored container height.
    /// </summary>
    public void Initialized()
    {
        LayoutInitialized?.Invoke();
    }
}
