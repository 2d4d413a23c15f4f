/*
 * Order update holding just one field, the table.
 */
namespace Dorroza.Api.Order
{
    public class UpdateOrder
    {
        public string? Table { get; set; }
    }
}
