namespace Dorroza.Plugins.CashDrawer;

/// <summary>
/// A cash drawer plugin. Declared from its callers: the members they call.
/// </summary>
public interface ICashDrawerFactory
{
    ICashDrawer? GetDrawer(CashDrawerSettings settings);
}
