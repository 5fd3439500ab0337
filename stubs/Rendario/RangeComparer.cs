// Stand-in for the Rendario root library's RangeComparer: compares two values with a small tolerance.
using System;

namespace Rendario
{
    public static class RangeComparer
    {
        private const double Tolerance = 1e-9;

        public static int Compare(double value, double other) => Math.Abs(value - other) <= Tolerance ? 0 : value.CompareTo(other);
    }
}
