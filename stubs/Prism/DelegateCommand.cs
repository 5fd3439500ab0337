// Stand-in for Prism's DelegateCommand (Prism.Commands): a command that runs a delegate, asks another
// whether it may run, and re-asks when told to or when an observed property changes.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand : DelegateCommandBase, ICommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public DelegateCommand(Action execute) : this(execute, () => true)
        {
        }

        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));
        }

        public bool CanExecute() => canExecute();

        public void Execute() => execute();

        bool ICommand.CanExecute(object parameter) => CanExecute();

        void ICommand.Execute(object parameter) => Execute();

        /// <summary>Re-asks CanExecute whenever the property in <paramref name="propertyExpression"/> changes on its owner.</summary>
        public DelegateCommand ObservesProperty<T>(Expression<Func<T>> propertyExpression)
        {
            var member = (MemberExpression)propertyExpression.Body;
            var owner = Expression.Lambda<Func<object>>(Expression.Convert(member.Expression, typeof(object))).Compile()();
            if (owner is INotifyPropertyChanged notifier)
            {
                notifier.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == member.Member.Name)
                    {
                        RaiseCanExecuteChanged();
                    }
                };
            }

            return this;
        }
    }
}
