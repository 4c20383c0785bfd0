// A stand-in for the Composite UI Application Block's command status.
namespace Microsoft.Practices.CompositeUI.Commands
{
	/// <summary>
	/// The status of a command.
	/// </summary>
	public enum CommandStatus
	{
		/// <summary>The command can run.</summary>
		Enabled,
		/// <summary>The command is shown but cannot run.</summary>
		Disabled,
		/// <summary>The command is not shown.</summary>
		Unavailable
	}
}
