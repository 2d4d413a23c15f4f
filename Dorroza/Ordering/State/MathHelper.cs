/*
 * Truncates toward zero to the given number of places: 1.239 at 2 gives 1.23, and -1.239 gives
 * -1.23.
 */
using System;

namespace Dorroza.Ordering.State
{
    public static class MathHelper
    {
        public static decimal Truncate(decimal value, int precision)
        {
            decimal step = (decimal)Math.Pow(10, precision);
            decimal tmp = (long)(value * step);
            return tmp / step;
        }
    }
}
