/*
 * Discount settings with date, time, day, area and destination limits, qualifications and
 * per-order caps. The seven weekday booleans are views over the one Days flag value, and each one
 * sets or clears only its own bit. IsAreaValid and IsDestinationValid check the id lists only when
 * the matching Limit flag is on. ItemRestrictedDiscount adds a set of target items that one item
 * group can widen, and OrderReductionDiscount adds the reduction amount and options on top of
 * that.
 */
using MudBlazor;

namespace Dorroza.Shell.TemporarySettings;

public class Discount
{
    public Guid Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public DiscountType DiscountType { get; set; }
    public bool Active { get; set; } = true;
    public DateTime StartDate { get; set; }
    public DateTime StartTime { get; set; }
    public DateTime EndDate { get; set; }
    public DateTime EndTime { get; set; }
    public bool EnforceDays { get; set; } = false;
    public Days Days { get; set; }
    public bool EnforceDateRanges { get; set; } = false;
    public bool EnforceTimeRanges { get; set; } = false;
    public bool AllowPriorDiscounts { get; set; } = true;
    public bool AllowLaterDiscounts { get; set; } = true;
    public bool EnforceMaximumPerOrder { get; set; } = false;
    public int MaximumPerOrder { get; set; } = 1;
    public bool EnforceMaximumAmount { get; set; } = false;
    public decimal MaximumAmount { get; set; }
    public bool CodeRequired { get; set; } = false;
    public string Code { get; set; } = string.Empty;
    public string Barcode { get; set; } = string.Empty;
    public bool ApprovalNeeded { get; set; } = false;
    public bool Qualify { get; set; } = false;
    public List<Qualification> Qualifications { get; set; } = new List<Qualification>();
    public bool LimitAreas { get; set; } = false;
    public bool LimitDestinations { get; set; } = false;
    public List<Guid> ValidDestinationIds { get; set; } = new List<Guid>();
    public List<Guid> ValidAreaIds { get; set; } = new List<Guid>();

    /// <summary>
    /// Reads true only when the Sunday bit is set in Days. The setter returns early when nothing
    /// changes; otherwise it ORs the bit in or ANDs its complement out. For example, if Days holds
    /// Sunday and Monday and Sunday is set to false, only Monday is left. The other six weekday
    /// properties follow the same steps with their own bits.
    /// </summary>
    public bool Sunday
    {
        get => (Days & Days.Sunday) == Days.Sunday;
        set
        {
            if (Sunday == value)
                return;

            if (value)
                Days |= Days.Sunday;
            else
                Days &= ~Days.Sunday;
        }
    }

    public bool Monday
    {
        get => (Days & Days.Monday) == Days.Monday;
        set
        {
            if (Monday == value)
                return;

            if (value)
                Days |= Days.Monday;
            else
                Days &= ~Days.Monday;
        }
    }

    public bool Tuesday
    {
        get => (Days & Days.Tuesday) == Days.Tuesday;
        set
        {
            if (Tuesday == value)
                return;

            if (value)
                Days |= Days.Tuesday;
            else
                Days &= ~Days.Tuesday;
        }
    }

    public bool Wednesday
    {
        get => (Days & Days.Wednesday) == Days.Wednesday;
        set
        {
            if (Wednesday == value)
                return;

            if (value)
                Days |= Days.Wednesday;
            else
                Days &= ~Days.Wednesday;
        }
    }

    public bool Thursday
    {
        get => (Days & Days.Thursday) == Days.Thursday;
        set
        {
            if (Thursday == value)
                return;

            if (value)
                Days |= Days.Thursday;
            else
                Days &= ~Days.Thursday;
        }
    }

    public bool Friday
    {
        get => (Days & Days.Friday) == Days.Friday;
        set
        {
            if (Friday == value)
                return;

            if (value)
                Days |= Days.Friday;
            else
                Days &= ~Days.Friday;
        }

    }

    public bool Saturday
    {
        get => (Days & Days.Saturday) == Days.Saturday;
        set
        {
            if (Saturday == value)
                return;

            if (value)
                Days |= Days.Saturday;
            else
                Days &= ~Days.Saturday;
        }
    }

    /// <summary>
    /// Leaves DiscountType at its enum default.
    /// </summary>
    public Discount()
    {

    }

    /// <summary>
    /// Sets only the type; subclasses pass their fixed type through this constructor.
    /// </summary>
    public Discount(DiscountType type)
    {
        DiscountType = type;
    }

    /// <summary>
    /// Any area passes while LimitAreas is false. When it is true, the id must appear in
    /// ValidAreaIds, so an empty list then rejects every area.
    /// </summary>
    public bool IsAreaValid(Guid areaId)
    {
        if (!LimitAreas)
            return true;

        return ValidAreaIds.Contains(areaId);
    }

    /// <summary>
    /// Follows the same rule as IsAreaValid, using LimitDestinations and ValidDestinationIds.
    /// </summary>
    public bool IsDestinationValid(Guid destinationId)
    {
        if (!LimitDestinations)
            return true;

        return ValidDestinationIds.Contains(destinationId);
    }
}

public abstract class ItemRestrictedDiscount : Discount
{

    public Guid? DiscountedItemGroupId { get; set; }
    public List<Guid> DiscountedItemIds { get; set; } = new List<Guid>();


    public ItemRestrictedDiscount(DiscountType type) : base(type) { }

    /// <summary>
    /// Returns the DiscountedItemIds list itself when no group id is set, and also when no group in
    /// itemGroups has that id. Only a group that is found gives a new list: the item ids followed
    /// by the group's ids, with duplicates kept. For example, items {A} and a group holding {A, B}
    /// give A, A, B.
    /// </summary>
    public IEnumerable<Guid> GetIncludedItemIds(List<ItemGroup> itemGroups)
    {
        var ids = DiscountedItemIds;

        if (!DiscountedItemGroupId.HasValue)
            return ids;

        var group = itemGroups.FirstOrDefault(i => i.Id == DiscountedItemGroupId);

        if (group != null)
        {
            // ToList builds a new list, so DiscountedItemIds itself is never extended.
            ids = ids.Concat(group.ItemIds).ToList();
        }

        return ids;
    }
}

class OrderReductionDiscount : ItemRestrictedDiscount
{
    public decimal OrderMinimum { get; set; }

    public int? DiscountedItemCount { get; set; } = null;

    public FreeItemType? DiscountedItemType { get; set; } = null;

    public OrderReductionType ReductionType { get; set; }

    public decimal Amount { get; set; }

    public bool CanSpanSeats { get; set; } = false;

    public bool LimitDiscountedItems { get; set; } = false;
    public bool AutomaticallyApply { get; set; } = false;
    public bool AppliesToModifiers { get; set; } = false;

    /// <summary>
    /// The parameterless constructor fixes the type to OrderReduction.
    /// </summary>
    public OrderReductionDiscount() : base(DiscountType.OrderReduction) { }
}
