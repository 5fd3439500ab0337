// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's ViewModelBase: a view model whose properties live
// in a bag keyed by property name; setting a new value raises PropertyChanged and calls back with (old, new).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Prism.Mvvm;

namespace Applications.SciencesAppsShared.InfrastructureWpf.ViewModels
{
    public abstract class ViewModelBase : BindableBase
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        protected T GetProperty<T>([CallerMemberName] string propertyName = null) =>
            values.TryGetValue(propertyName, out var value) ? (T)value : default;

        protected void SetProperty<T>(T value, [CallerMemberName] string propertyName = null) =>
            SetProperty(value, null, null, propertyName);

        /// <summary>Stores the value unless equal (by <paramref name="comparer"/>, default when null) to the old one,
        /// then raises PropertyChanged and calls <paramref name="onChanged"/> with the old and new value.</summary>
        protected void SetProperty<T>(T value, IEqualityComparer<T> comparer, Action<(T oldValue, T newValue)> onChanged,
            [CallerMemberName] string propertyName = null)
        {
            var oldValue = GetProperty<T>(propertyName);
            if ((comparer ?? EqualityComparer<T>.Default).Equals(oldValue, value))
            {
                return;
            }

            values[propertyName] = value;
            RaisePropertyChanged(propertyName);
            onChanged?.Invoke((oldValue, value));
        }
    }
}
