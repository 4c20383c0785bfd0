/*
 * Exposes a CompositeUI command, looked up by key in the work item, as a WPF ICommand. The
 * command's Changed event is passed on as CanExecuteChanged, and CanExecute is true only while the
 * command is Enabled.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using System;
using System.Windows.Input;

namespace FTM.UI.Places.Commands
{
    public class PlaceCommand : ICommand, IDisposable
    {
        private WorkItem _workItem;
        private Command _cmd;
        public PlaceCommand(WorkItem workItem, string cmdKey)
        {
            _workItem = workItem;
            _cmd = _workItem.Commands[cmdKey];
            _cmd.Changed += new EventHandler(_cmd_Changed);
        }
        private void _cmd_Changed(object sender, EventArgs e)
        {
            if (CanExecuteChanged != null)
                CanExecuteChanged(this, null);
        }
        public void Execute(object parameter)
        {
            // The WPF parameter is ignored, and the command runs without arguments.
            _cmd.Execute();
        }
        public bool CanExecute(object parameter)
        {
            return _cmd.Status == CommandStatus.Enabled;
        }

        public event EventHandler CanExecuteChanged;

        private bool _disposedValue = false;
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposedValue)
            {
                if (disposing)
                {
                    // Disposing more than once is harmless, because the flag blocks a second
                    // unsubscribe.
                    _cmd.Changed -= new EventHandler(_cmd_Changed);
                }
            }
            this._disposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
