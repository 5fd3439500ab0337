// Stand-in for Prism's DelegateCommand<T> (Prism.Commands): a command with a parameter of type T.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand<T> : DelegateCommandBase, ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public DelegateCommand(Action<T> execute) : this(execute, _ => true)
        {
        }

        /// <summary>
        /// T may be a non-nullable value type here, whereas Prism's constructor throws
        /// InvalidCastException for one.
        /// </summary>
        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));
        }

        public bool CanExecute(T parameter) => canExecute(parameter);

        public void Execute(T parameter) => execute(parameter);

        bool ICommand.CanExecute(object parameter) => CanExecute((T)parameter);

        void ICommand.Execute(object parameter) => Execute((T)parameter);
    }
}
