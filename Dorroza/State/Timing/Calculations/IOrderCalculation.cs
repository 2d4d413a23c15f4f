/*
 * Result of an order calculation: a release time for each make item and a conversion to
 * OrderTimingWithRecalculate.
 */
using System;

namespace Dorroza.State.Timing.Calculations;

public interface IOrderCalculation
{
    DateTimeOffset GetExpectedReleaseTime(IMakeItem makeItem);
    OrderTimingWithRecalculate ToOrderTiming();
}
