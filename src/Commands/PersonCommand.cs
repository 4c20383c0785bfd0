/*
 * Adapts a CompositeUI command, looked up by key in the work item's command collection, to the WPF
 * ICommand interface so that WPF bindings can run it with a person argument. The constructor
 * subscribes to the command's Changed event and passes each change on as CanExecuteChanged.
 * CanExecute is true only while the command's status is Enabled. Dispose removes the subscription.
 */
using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.SmartClient.Library.Commands;
using FTM.Shared;
using System.Windows.Input;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Places.Commands
{
    public class PersonCommand : System.Windows.Input.ICommand, IDisposable
    {
        private WorkItem _workItem;
        private Command _cmd;
        public PersonCommand(WorkItem workItem, string cmdKey)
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
            // The parameter is cast straight to IPerson and the command to MyCommand, so a
            // parameter of another type or a command registered as another type makes Execute
            // throw.
            IPerson p = (IPerson)parameter;
            ((MyCommand)_cmd).Execute(new EventArgs<IPerson>(p));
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
                    // A new delegate for the same method and target compares equal to the one
                    // added in the constructor, so this removes that subscription.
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
