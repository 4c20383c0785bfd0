// A stand-in for the Composite UI Application Block's event broker scope.
namespace Microsoft.Practices.CompositeUI.EventBroker
{
	/// <summary>
	/// Who receives a published event.
	/// </summary>
	public enum PublicationScope
	{
		/// <summary>Every subscriber.</summary>
		Global
	}
}
