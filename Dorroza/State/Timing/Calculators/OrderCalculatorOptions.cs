/*
 * Flags for calculators. None is zero and IgnoreRequestedTime has the value 1.
 */
using System;

namespace Dorroza.State.Timing.Calculators;

[Flags]
public enum OrderCalculatorOptions { None = 0, IgnoreRequestedTime = 1 }
