// Stand-in for the maker's shared WPF infrastructure (Applications.SciencesAppsShared.InfrastructureWpf): code annotation
// marking a value that must not be null.
using System;

namespace Applications.SciencesAppsShared.InfrastructureWpf.Annotations
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}
