namespace Dorroza.Plugins.CashDrawer;

/// <summary>
/// A cash drawer a plugin drives. Declared from its callers: the members they call.
/// </summary>
public interface ICashDrawer
{
    bool IsDrawerOpen(byte drawerNumber);
    void OpenDrawer(byte drawerNumber);
}
