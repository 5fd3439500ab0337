// Stand-in for the Rendario root library: compares two objects by the values it was told to compare.
using System;
using System.Collections.Generic;

namespace Rendario
{
    public class ObjectEqualityComparer<T>
    {
        private readonly List<Func<T, T, bool>> _comparisons = new List<Func<T, T, bool>>();

        public ObjectEqualityComparer(string name)
        {
        }

        public void AddValueComparison<TValue>(Func<T, TValue> value, string valueName)
        {
            _comparisons.Add((x, y) => EqualityComparer<TValue>.Default.Equals(value(x), value(y)));
        }

        /// <summary>Equal when both are null, or both are set and every value comparison is equal.</summary>
        public bool AreEqual(T x, T y)
        {
            if (x == null || y == null)
            {
                return x == null && y == null;
            }

            return _comparisons.TrueForAll(comparison => comparison(x, y));
        }
    }
}
