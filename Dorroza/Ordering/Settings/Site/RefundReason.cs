namespace Dorroza.Ordering.Settings.Site;

/// <summary>
/// A reason for a refund. Declared from its callers: the properties they use.
/// </summary>
public class RefundReason
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}
