using MudBlazor;

namespace Dorroza.Shell.Models;

/// <summary>
/// An item's availability as its row shows it. Declared from its callers: nothing of this program
/// calls it.
/// </summary>
public class ItemAvailabilityView
{
    public Guid ItemId { get; set; }

    public string Name { get; set; }

    public decimal Price { get; set; }

    public bool FrequentlyUsed { get; set; }

    public bool Limited { get; set; }

    public bool Unavailable { get; set; }

    public int Available { get; set; }

    public int Sold { get; set; }

    public int Remaining { get; set; }

    public string Status { get; set; }

    public Color StatusColor { get; set; }
}
