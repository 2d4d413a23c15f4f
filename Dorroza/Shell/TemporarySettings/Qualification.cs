/*
 * Describes one discount qualification by its type, amount, optional item group and a list of
 * items; each item pairs its own Guid with an item Guid.
 */
using Dorroza.Shell.Modals.Settings.Discounts;

namespace Dorroza.Shell.TemporarySettings;

public class Qualification
{
    public Guid Id { get; set; }
    public List<QualificationItem> Items { get; set; } = new List<QualificationItem>();
    public QualificationType Type { get; set; }
    public decimal Amount { get; set; }
    public Guid? ItemGroupId { get; set; }
}

public class QualificationItem
{

    public Guid Id { get; set; }
    public Guid ItemId { get; set; }

    public QualificationItem()
    {

    }

    public QualificationItem(Guid id, Guid itemId)
    {
        Id = id;
        ItemId = itemId;
    }

    /// <summary>
    /// Returns a new instance holding the same two Guids.
    /// </summary>
    public QualificationItem Clone()
    {
        return new QualificationItem(Id, ItemId);
    }
}
