// A stand-in for the Composite UI Application Block's WorkItem: only the members that src/ calls.
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI.Commands;

namespace Microsoft.Practices.CompositeUI
{
	/// <summary>
	/// A unit of work in the shell: its commands, services and state, activated and deactivated by the shell.
	/// </summary>
	public class WorkItem
	{
		/// <summary>
		/// Gets the commands of the work item by name.
		/// </summary>
		public Dictionary<string, Command> Commands { get; } = new Dictionary<string, Command>();

		/// <summary>
		/// Gets the services of the work item.
		/// </summary>
		public ServiceCollection Services { get; } = new ServiceCollection();

		/// <summary>
		/// Gets the state of the work item.
		/// </summary>
		public State State { get; } = new State();

		/// <summary>
		/// Gets or sets the parent work item; null for the root.
		/// </summary>
		public WorkItem Parent { get; set; }

		/// <summary>
		/// Gets the work item at the top of the parent chain.
		/// </summary>
		public WorkItem RootWorkItem
		{
			get { return Parent == null ? this : Parent.RootWorkItem; }
		}

		/// <summary>
		/// Occurs when the work item is activated.
		/// </summary>
		public event EventHandler Activated;

		/// <summary>
		/// Occurs when the work item is deactivated.
		/// </summary>
		public event EventHandler Deactivated;

		/// <summary>
		/// Activates the work item.
		/// </summary>
		public void Activate()
		{
			Activated?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Deactivates the work item.
		/// </summary>
		public void Deactivate()
		{
			Deactivated?.Invoke(this, EventArgs.Empty);
		}
	}
}
