/*
 * Adapts delegates to WPF's ICommand so they can be bound to menus and buttons. Execute runs the
 * stored action, and CanExecute asks the stored predicate.
 */
using System;
using System.Windows.Input;

// MVVM is best as a documented pattern for writting forms
// This implementation is a simplistic form for adding commands (entries on menus)
// https://docs.microsoft.com/en-us/dotnet/desktop/wpf/advanced/patterns-of-wpf-applications

namespace LegacyInvoicingApp.Framework
{
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> executeAction;
        private readonly Func<object, bool> canExecuteFunc;

        public DelegateCommand(Action<object> executeAction, Func<object, bool> canExecuteFunc)
        {
            this.executeAction = executeAction;
            this.canExecuteFunc = canExecuteFunc;
        }

        public DelegateCommand(Action<object> executeAction) : this(executeAction, _ => true)
        { }

        /// <summary>
        /// Wraps a parameterless action in one that ignores the command parameter.
        /// </summary>
        public DelegateCommand(Action executeAction, Func<object, bool> canExecuteFunc)
            : this(o => executeAction(), canExecuteFunc)
        { }

        public DelegateCommand(Action executeAction) : this(executeAction, _ => true)
        { }

        /// <summary>
        /// A null predicate counts as executable, which matches the overloads that default to a
        /// predicate returning true.
        /// </summary>
        public bool CanExecute(object parameter)
        { return canExecuteFunc?.Invoke(parameter) ?? true;  }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// A null action makes Execute do nothing.
        /// </summary>
        public void Execute(object parameter)
        { executeAction?.Invoke(parameter); }
    }
}
