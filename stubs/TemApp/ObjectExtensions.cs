// Stand-in for TemApp.Core.Utilities (the maker's utility library): argument and string extensions.
using System;

namespace TemApp.Core.Utilities.Extensions
{
    public static class ObjectExtensions
    {
        public static T ThrowWhenNull<T>(this T value, string name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }

            return value;
        }

        public static bool CompareIgnoreCase(this string value, string other) =>
            string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
    }
}
