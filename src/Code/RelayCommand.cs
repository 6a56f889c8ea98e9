using System;
using System.Windows;
using System.Windows.Input;

namespace LoaCheck.Code
{
    /// <summary>
    /// A command that runs a delegate. The two-argument form is for event handlers: it is
    /// executed with the event's arguments and hands on their Source as the sender.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Action<object, object> _executeEvent;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute)
        {
            _execute = execute;
        }

        public RelayCommand(Action<object, object> execute, Predicate<object> canExecute)
        {
            _executeEvent = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            if (_execute != null)
                _execute(parameter);
            else
                _executeEvent((parameter as RoutedEventArgs)?.Source, parameter);
        }
    }
}
