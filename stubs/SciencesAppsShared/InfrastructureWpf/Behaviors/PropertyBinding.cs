// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's fluent binding: a binding of one source property to
// one target property; TwoWay() gives the target the source's value and then copies every change either way.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace Applications.SciencesAppsShared.InfrastructureWpf.Behaviors
{
    public class PropertyBinding<TTarget, TSource, TProperty>
        where TTarget : INotifyPropertyChanged
        where TSource : INotifyPropertyChanged
    {
        private readonly TTarget target;
        private readonly TSource source;
        private readonly PropertyInfo sourceProperty;
        private PropertyInfo targetProperty;

        public PropertyBinding(TTarget target, TSource source, Expression<Func<TSource, TProperty>> sourceProperty)
        {
            this.target = target;
            this.source = source;
            this.sourceProperty = PropertyOf(sourceProperty);
        }

        public PropertyBinding<TTarget, TSource, TProperty> To(Expression<Func<TTarget, TProperty>> targetPropertyExpression)
        {
            targetProperty = PropertyOf(targetPropertyExpression);
            return this;
        }

        public void TwoWay()
        {
            Copy(source, sourceProperty, target, targetProperty);
            source.PropertyChanged += (s, e) => { if (e.PropertyName == sourceProperty.Name) { Copy(source, sourceProperty, target, targetProperty); } };
            target.PropertyChanged += (s, e) => { if (e.PropertyName == targetProperty.Name) { Copy(target, targetProperty, source, sourceProperty); } };
        }

        private static void Copy(object from, PropertyInfo fromProperty, object to, PropertyInfo toProperty)
        {
            var value = (TProperty)fromProperty.GetValue(from);
            if (!EqualityComparer<TProperty>.Default.Equals(value, (TProperty)toProperty.GetValue(to)))
            {
                toProperty.SetValue(to, value);
            }
        }

        private static PropertyInfo PropertyOf(LambdaExpression expression) =>
            (PropertyInfo)((MemberExpression)expression.Body).Member;
    }
}
