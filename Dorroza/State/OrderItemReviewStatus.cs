/*
 * Review state held in IOrderItemReview.Status: none, approved or rejected.
 */
namespace Dorroza.State;

public enum OrderItemReviewStatus
{
    None,
    Approved,
    Rejected
}
