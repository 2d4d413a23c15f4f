/*
 * Production item details plus an int Id and the brand, site, order and order item it belongs to.
 */
namespace Dorroza.Api.Order;

public class ProductionItem : ProductionItemDetails
{
    public int Id { get; set; }

    public Guid Brand { get; set; }
    public Guid Site { get; set; }

    public Guid Order { get; set; }
    public Guid OrderItem { get; set; }
}
