// A stand-in for the Composite UI Application Block's Command: only the members that src/ calls.
using System;

namespace Microsoft.Practices.CompositeUI.Commands
{
	/// <summary>
	/// A named action of the shell, with a status.
	/// </summary>
	public class Command
	{
		private CommandStatus _status = CommandStatus.Enabled;

		/// <summary>
		/// Occurs when the status changes.
		/// </summary>
		public event EventHandler Changed;

		/// <summary>
		/// Occurs when the command is executed.
		/// </summary>
		public event EventHandler ExecuteAction;

		/// <summary>
		/// Gets or sets the status; a new value raises <see cref="Changed"/>.
		/// </summary>
		public CommandStatus Status
		{
			get { return _status; }
			set
			{
				if (_status == value)
					return;
				_status = value;
				Changed?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Executes the command.
		/// </summary>
		public void Execute()
		{
			OnExecuteAction(EventArgs.Empty);
		}

		/// <summary>
		/// Raises <see cref="ExecuteAction"/>.
		/// </summary>
		protected void OnExecuteAction(EventArgs e)
		{
			ExecuteAction?.Invoke(this, e);
		}
	}
}
