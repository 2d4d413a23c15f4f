/*
 * Creates a calculator for one order at a given current time.
 */
using System;

namespace Dorroza.State.Timing.Calculators;

public interface IOrderCalculatorFactory
{
    IOrderCalculator CreateCalculator(IOrder order, DateTimeOffset currentTime);
}
