// Stand-in for Prism, which the NuGet registry here does not serve: only the members this project calls.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>
    /// A command that runs an action with its parameter and can always execute.
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public DelegateCommand(Action<T> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute((T)parameter);
        }
    }

    /// <summary>
    /// A command that runs an action and can always execute.
    /// </summary>
    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action execute) : base(_ => execute())
        {
        }
    }
}
