// Stand-in for the outside MvvmFramework library's RelayCommand: only the members the view
// models use (a command built from an Action, always executable).
namespace MvvmFramework.Command
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// Command that runs the action it was built with.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;

        public RelayCommand(Action execute)
        {
            _execute = execute;
        }

        // CanExecute never changes, so no handler is kept.
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute();
        }
    }
}
