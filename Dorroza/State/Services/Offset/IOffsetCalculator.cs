/*
 * Contract for computing the next point in time as a DateTimeOffset.
 */
#nullable enable
namespace Dorroza.State.Services.Offset;

internal interface IOffsetCalculator
{
    DateTimeOffset CalculateNext();
}
