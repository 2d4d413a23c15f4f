/*
 * Command named ExpoOrderRecall with only the inherited order, expo order and station fields.
 */
namespace Dorroza.State.Commands;

public class ExpoOrderRecallCommand : ExpoOrderCommand
{
}
