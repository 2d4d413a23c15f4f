namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// A tender a payment is made with. Declared from its callers: the properties they use.
/// </summary>
public class Tender
{
    public bool Active { get; set; }
    public decimal? Amount { get; set; }
    public bool Default { get; set; }
    public Guid Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public TenderType Type { get; set; }
}
