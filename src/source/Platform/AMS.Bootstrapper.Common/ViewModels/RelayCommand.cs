/*
 * ICommand wrapping an action and a condition. CanExecute and Execute ignore their parameter and
 * call these directly. RaiseCanExecuteChanged marshals the event to the context captured at
 * construction.
 */
using System;
using System.Threading;
using System.Windows.Input;

namespace Ixdalin.Ace.Bootstrapper.Common.ViewModels
{
    /// <summary>
    /// Raises CanExecuteChanged on the synchronization context it was created on, as the window needs when Burn's thread changes the state.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;
        /// <summary>
        /// Captured in the field initializer, so an instance made on a thread with no context gets
        /// null.
        /// </summary>
        private readonly SynchronizationContext synchronizationContext = SynchronizationContext.Current;

        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return canExecute();
        }

        public void Execute(object parameter)
        {
            execute();
        }

        public void RaiseCanExecuteChanged()
        {
            // With no context, the event is raised synchronously on the calling thread.
            if (synchronizationContext == null)
            {
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                // Post queues the raise, so handlers run later on the context's thread, not before
                // this method returns.
                synchronizationContext.Post(_ => CanExecuteChanged?.Invoke(this, EventArgs.Empty), null);
            }
        }
    }
}
