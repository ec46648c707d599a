/*
 * Euclidean distance between two integer points; (0,0) and (3,4) give 5.0.
 */
using System;
using System.Drawing;

namespace Renraro.Mathmatics
{
    public static class Utils
    {
        public static double DistanceBetweenPoints(Point p1, Point p2)
        {
            var distance = Math.Sqrt(Math.Pow(p1.X - p2.X, 2.0) + Math.Pow(p1.Y - p2.Y, 2.0));
            return distance;
        }
    }
}
