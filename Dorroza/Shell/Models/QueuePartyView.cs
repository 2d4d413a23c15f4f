using MudBlazor;

namespace Dorroza.Shell.Models;

/// <summary>
/// A party of a queue as its button shows it. Declared from its callers: nothing of this program
/// calls it.
/// </summary>
public class QueuePartyView
{
    public Guid PartyId { get; set; }

    public string Name { get; set; }

    public bool Selected { get; set; }

    public Color Color { get; set; }

    public decimal Total { get; set; }

    public int ItemCount { get; set; }

    public int OrderCount { get; set; }
}
