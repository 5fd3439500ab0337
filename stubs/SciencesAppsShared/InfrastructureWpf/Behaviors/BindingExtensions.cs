// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's fluent property binding between two objects:
// target.Bind(source).Property(s => s.A).To(t => t.B).TwoWay().
using System.ComponentModel;

namespace Applications.SciencesAppsShared.InfrastructureWpf.Behaviors
{
    public static class BindingExtensions
    {
        public static BindingBuilder<TTarget, TSource> Bind<TTarget, TSource>(this TTarget target, TSource source)
            where TTarget : INotifyPropertyChanged
            where TSource : INotifyPropertyChanged =>
            new BindingBuilder<TTarget, TSource>(target, source);
    }
}
