namespace Dorroza.State.Processing;

// internal implementation (not part of public API)
internal class ItemNumberGenerator : IItemNumberGenerator
{
    /// <summary>
    /// Ignored items get 0 and leave the counter unchanged; others take the current value, then the
    /// counter advances, so 5 returns 5 and leaves 6.
    /// </summary>
    public int Execute(bool ignored, ref int number)
    {
        if (ignored)
        {
            return 0;
        }
        return number++;
    }
}
