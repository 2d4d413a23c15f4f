/*
 * Command named ExpoItemResetReview that carries only the inherited order, expo order, station and
 * item.
 */
namespace Dorroza.State.Commands;

public class ExpoItemResetReviewCommand : ExpoItemCommand
{
}
