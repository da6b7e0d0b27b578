/*
 * Converts degrees to radians; for example, 180 gives π and 90 gives π/2.
 */
using System;

namespace TorteDex.Maths
{
    /// <summary>
    /// Unit conversions.
    /// </summary>
    public static class MConv
    {
        public static double DegsToRads(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }
    }
}
