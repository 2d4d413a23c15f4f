using Dorroza.Settings;

namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// A surcharge on orders. Declared from its callers: the properties they use.
/// </summary>
public class Surcharge
{
    public decimal Amount { get; set; }
    public Guid Id { get; set; }
    public bool LimitItems { get; set; }
    public SurchargeMethod Method { get; set; }
    public string Name { get; set; } = string.Empty;
    public SurchargeType Type { get; set; }
    public List<Guid> ValidItemIds { get; set; } = new List<Guid>();
}
