namespace Dorroza.Plugins.CashDrawer;

/// <summary>
/// How a cash drawer plugin reaches its drawer. Declared from its callers: the properties they use.
/// </summary>
public class CashDrawerSettings
{
    public int DataBits { get; set; }
}
