// A stand-in for the Composite UI Application Block's attribute: it marks an event; no event broker routes it here.
using System;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
	/// <summary>
	/// Marks an event that is published under a topic.
	/// </summary>
	[AttributeUsage(AttributeTargets.Event)]
	public sealed class EventPublicationAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="EventPublicationAttribute"/> class.
		/// </summary>
		public EventPublicationAttribute(string topic, PublicationScope scope)
		{
			Topic = topic;
			Scope = scope;
		}

		/// <summary>
		/// Gets the topic.
		/// </summary>
		public string Topic { get; }

		/// <summary>
		/// Gets the scope.
		/// </summary>
		public PublicationScope Scope { get; }
	}
}
