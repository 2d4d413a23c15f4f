/*
 * Stored order row with a Guid key, its details text and an attempt count.
 */
namespace Dorroza.Ordering.Persistence;

internal class OrderInfo
{
    public Guid Id { get; set; }
    public string Details { get; set; } = null!;
    public int Attempts { get; set; }
}
