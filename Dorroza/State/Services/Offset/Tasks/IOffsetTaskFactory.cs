/*
 * Factory that builds an advance-offset task bound to a target offset and an offset service.
 */
#nullable enable
namespace Dorroza.State.Services.Offset.Tasks;

internal interface IOffsetTaskFactory
{
    IAdvanceOffsetTask CreateAdvanceOffset(DateTimeOffset newOffset, IOffsetServiceInternal offsetService);
}
