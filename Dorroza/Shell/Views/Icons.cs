using Dorroza.Components.Device;

namespace Dorroza.Shell.Views;

/// <summary>
/// The shell's icons beside MudBlazor's, which they inherit (Icons.Material ...). Declared from
/// their callers: nothing of this program calls them; each names the Material icon it shows.
/// </summary>
public class Icons : MudBlazor.Icons
{
    public const string AddTip = Material.Filled.AddCard;
    public const string AdjustPayment = Material.Filled.Tune;
    public const string AdjustSurcharge = Material.Filled.Tune;
    public const string Backspace = SvgIconCollection.Backspace;
    public const string Caps = Material.Filled.KeyboardCapslock;
    public const string Checkmark = Material.Filled.Check;
    public const string CheckmarkMultiple = Material.Filled.DoneAll;
    public const string Clear = Material.Filled.Clear;
    public const string Delete = Material.Filled.Delete;
    public const string DiscountItem = Material.Filled.Discount;
    public const string Hold = Material.Filled.PauseCircle;
    public const string ItemGrouping = Material.Filled.Workspaces;
    public const string NetworkDown = Material.Filled.WifiOff;
    public const string NetworkUp = Material.Filled.Wifi;
    public const string Refund = Material.Filled.CurrencyExchange;
    public const string Release = Material.Filled.PlayCircle;
    public const string Shift = Material.Filled.ArrowUpward;
    public const string TaxExempt = Material.Filled.MoneyOff;
}
