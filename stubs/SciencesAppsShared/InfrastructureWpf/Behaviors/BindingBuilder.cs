// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's fluent binding: the step that picks the source property.
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Applications.SciencesAppsShared.InfrastructureWpf.Behaviors
{
    public class BindingBuilder<TTarget, TSource>
        where TTarget : INotifyPropertyChanged
        where TSource : INotifyPropertyChanged
    {
        private readonly TTarget target;
        private readonly TSource source;

        public BindingBuilder(TTarget target, TSource source)
        {
            this.target = target;
            this.source = source;
        }

        public PropertyBinding<TTarget, TSource, TProperty> Property<TProperty>(Expression<Func<TSource, TProperty>> sourceProperty) =>
            new PropertyBinding<TTarget, TSource, TProperty>(target, source, sourceProperty);
    }
}
