// A stand-in for the Composite UI Application Block's attribute: it marks a handler; no event broker routes to it here.
using System;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
	/// <summary>
	/// Marks a method that handles the event published under a topic.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class EventSubscriptionAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="EventSubscriptionAttribute"/> class.
		/// </summary>
		public EventSubscriptionAttribute(string topic)
		{
			Topic = topic;
		}

		/// <summary>
		/// Gets the topic.
		/// </summary>
		public string Topic { get; }

		/// <summary>
		/// Gets or sets the thread on which the handler is called.
		/// </summary>
		public ThreadOption ThreadOption { get; set; }
	}
}
