// Stand-in for the JetBrains-style annotations of Applications.SciencesAppsShared.InfrastructureWpf: markers on parameters.
using System;

namespace Applications.SciencesAppsShared.InfrastructureWpf.Annotations
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class NotNullAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class CanBeNullAttribute : Attribute
    {
    }
}
