// Stand-in for TemApp.Core.Utilities (the maker's utility library): the [Description] of an enum value.
using System;
using System.ComponentModel;
using System.Reflection;

namespace TemApp.Core.Utilities.Extensions
{
    public static class EnumExtensions
    {
        public static string ToDescriptionString(this Enum value)
        {
            var description = value.GetType().GetField(value.ToString())?.GetCustomAttribute<DescriptionAttribute>();
            return description?.Description ?? value.ToString();
        }
    }
}
