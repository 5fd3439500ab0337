// Stand-in for Prism's DelegateCommandBase (Prism.Commands): what DelegateCommand and DelegateCommand<T> share; it raises
// CanExecuteChanged on the synchronization context the command was made on (the UI thread's), when called from elsewhere.
using System;
using System.Threading;

namespace Prism.Commands
{
    /// <summary>
    /// Implements no ICommand, unlike Prism's DelegateCommandBase, which does.
    /// </summary>
    public abstract class DelegateCommandBase
    {
        private readonly SynchronizationContext synchronizationContext = SynchronizationContext.Current;

        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler == null)
            {
                return;
            }

            if (synchronizationContext != null && synchronizationContext != SynchronizationContext.Current)
            {
                synchronizationContext.Post(_ => handler(this, EventArgs.Empty), null);
            }
            else
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
