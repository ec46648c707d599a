/*
 * Clamps val to the range min..max using CompareTo; Value(12, 0, 10) returns 10 and Value(-3, 0,
 * 10) returns 0.
 */
using System;

namespace Renraro.Mathmatics
{
    public static class Clamp
    {
        public static T Value<T>(T val, T min, T max) where T : IComparable<T>
        {
            if (val.CompareTo(min) < 0) return min;
            else if (val.CompareTo(max) > 0) return max;
            else return val;
        }
    }
}
