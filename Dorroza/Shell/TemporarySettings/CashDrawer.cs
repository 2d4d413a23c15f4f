/*
 * Settings record for a cash drawer: name, reconciliation, attempt and cash-limit options, a
 * drawer type and number, and Guid links to a device, a plugin and a printer.
 */
namespace Dorroza.Shell.TemporarySettings;

public class CashDrawer
{
    public string Name { get; set; } = string.Empty;
    public bool Public { get; set; } = false;
    public bool PerformReconciliation { get; set; } = false;
    /// <summary>
    /// Starts at 3; as a byte it can hold 0 to 255.
    /// </summary>
    public byte AttemptsAllowed { get; set; } = 3;
    public int TransactionFrequency { get; set; } = 0;
    public bool IsCompulsory { get; set; } = false;
    public bool CashLimitWarningEnabled { get; set; } = false;
    public double CashInDrawerLimit { get; set; } = 0;
    public bool IsDeleted { get; set; } = false;
    public decimal DefaultBank { get; set; }



    public Guid DeviceId { get; set; }
    public Guid CashDrawerPluginId { get; set; }

    public bool HasNewTill { get; set; }
    public Guid Id { get; set; }
    public DrawerType Type { get; set; }
    public Guid PrinterId { get; set; }
    public byte DrawerNumber { get; set; }
}
