// A stand-in for the Smart Client library's command with arguments: only the members that src/ calls.
using System;
using Microsoft.Practices.CompositeUI.Commands;

namespace Microsoft.Practices.SmartClient.Library.Commands
{
	/// <summary>
	/// A command executed with arguments.
	/// </summary>
	public class MyCommand : Command
	{
		/// <summary>
		/// Executes the command, handing <paramref name="e"/> to its handlers.
		/// </summary>
		public void Execute(EventArgs e)
		{
			OnExecuteAction(e);
		}
	}
}
