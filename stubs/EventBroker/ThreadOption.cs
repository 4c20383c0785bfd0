// A stand-in for the Composite UI Application Block's event broker option.
namespace Microsoft.Practices.CompositeUI.EventBroker
{
	/// <summary>
	/// The thread on which a subscriber is called.
	/// </summary>
	public enum ThreadOption
	{
		/// <summary>The user interface thread.</summary>
		UserInterface
	}
}
