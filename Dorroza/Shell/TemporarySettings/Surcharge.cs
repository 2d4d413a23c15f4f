using Dorroza.Settings;

namespace Dorroza.Shell.TemporarySettings;

/// <summary>
/// A surcharge on orders. Declared from its callers: the properties they use.
/// </summary>
public class Surcharge
{
    public decimal Amount { get; set; }
    public DateOnly EndDate { get; set; }
    public TimeOnly EndTime { get; set; }
    public bool EnforceDateRanges { get; set; }
    public bool EnforceDays { get; set; }
    public bool EnforceTimeRanges { get; set; }
    public bool ExcludeModifiers { get; set; }
    public bool ExcludeZeroPricedItems { get; set; }
    public bool Friday { get; set; }
    public Guid Id { get; set; }
    public bool LimitDestinations { get; set; }
    public bool LimitItems { get; set; }
    public SurchargeMethod Method { get; set; }
    public bool Monday { get; set; }
    public string Name { get; set; } = string.Empty;
    public bool Prompt { get; set; }
    public bool Saturday { get; set; }
    public DateOnly StartDate { get; set; }
    public TimeOnly StartTime { get; set; }
    public bool Sunday { get; set; }
    public bool Thursday { get; set; }
    public bool Tuesday { get; set; }
    public SurchargeType Type { get; set; }
    public List<Guid> ValidDestinationIds { get; set; } = new List<Guid>();
    public List<Guid> ValidItemIds { get; set; } = new List<Guid>();
    public bool Wednesday { get; set; }

    /// <summary>
    /// With LimitItems off every item passes; with it on, an empty ValidItemIds rejects all.
    /// </summary>
    public bool IsItemIdValid(Guid itemId)
    {
        if (!LimitItems)
            return true;

        return ValidItemIds.Contains(itemId);
    }
}
