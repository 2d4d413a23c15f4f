/*
 * Identifies the order to cancel by its Guid alone.
 */
namespace Dorroza.Api.Order
{
    public class CancelOrder
    {
        public Guid Order { get; set; }
    }
}
