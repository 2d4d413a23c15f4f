using Dorroza.Shell.TemporarySettings;

namespace Dorroza.Shell.Services.Settings;

/// <summary>
/// The shell's settings. Declared from its callers: the members they call.
/// </summary>
public interface ISettingsService
{
    IReadOnlyList<Area> GetAreas();
    Dorroza.Shell.TemporarySettings.CashDrawer? GetCashDrawer(Guid id);
    IReadOnlyList<Dorroza.Shell.TemporarySettings.CashDrawer> GetCashDrawers();
    Dorroza.Settings.Site.Course GetCourse(Guid id);
    IReadOnlyList<Dorroza.Settings.Site.Course> GetCourses();
    Dorroza.Settings.Site.Destination GetDestination(Guid id);
    IReadOnlyList<Dorroza.Settings.Site.Destination> GetDestinations();
    Dorroza.Ordering.Settings.Device GetDevice(byte id);
    IReadOnlyList<Discount> GetDiscounts();
    IReadOnlyList<Dorroza.Settings.Site.Employee> GetEmployees();
    Item? GetItem(Guid id);
    IReadOnlyList<Item> GetItems();
    Job? GetJob(Guid id);
    IReadOnlyList<Job> GetJobs();
    Menu? GetMenu(Guid id);
    ModifierCode? GetModifierCode(Guid id);
    IReadOnlyList<ModifierCode> GetModifierCodes();
    ModifierGroup? GetModifierGroup(Guid id);
    Panel? GetPanel(Guid id);
    IReadOnlyList<Plugin> GetPlugins();
    IReadOnlyList<Printer> GetPrinters();
    PrintingSettings GetPrintingSettings();
    Dorroza.Ordering.Settings.Site.Queue GetQueue(Guid id);
    IReadOnlyList<Dorroza.Ordering.Settings.Site.Queue> GetQueues();
    IReadOnlyList<Dorroza.Ordering.Settings.Site.RefundReason> GetRefundReasons();
    Screen? GetScreen(Guid id);
    ScriptingSettings GetScriptingSettings();
    IReadOnlyList<Script> GetScripts();
    SiteSettings GetSiteSettings();
    Dorroza.Shell.TemporarySettings.Surcharge? GetSurcharge(Guid id);
    IReadOnlyList<Dorroza.Shell.TemporarySettings.Surcharge> GetSurcharges();
    Table? GetTable(Guid id);
    IReadOnlyList<Table> GetTables();
    Tender? GetTender(Guid id);
    IReadOnlyList<Tender> GetTenders();
    Dorroza.Shell.TemporarySettings.Theme GetTheme();
    IReadOnlyList<Dorroza.Ordering.Settings.Site.VoidReason> GetVoidReasons();
}
