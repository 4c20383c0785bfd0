/*
 * Base class for search commands that act on the places view model. Subclasses supply Execute.
 */
using System.Windows.Input;

namespace FTM.UI.Places.Commands
{
    public abstract class SearchCommand : ICommand
    {
        protected PlacesViewModel _vm;

        public abstract void Execute(object parameter);

        public SearchCommand(PlacesViewModel vm)
        {
            _vm = vm;
           
        }

        public virtual bool CanExecute(object parameter)
        {
            return true;

        }

        /// <summary>
        /// Handlers are accepted and dropped, so bindings never requery CanExecute.
        /// </summary>
        event System.EventHandler ICommand.CanExecuteChanged
        {
            add { }
            remove { }
        }

    }
}
