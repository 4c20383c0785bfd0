using System;

namespace FTM.Shared
{
	/// <summary>
	/// Provides extension methods for event handlers.
	/// </summary>
	public static class EventHandlerExtensions
	{
		/// <summary>
		/// Raises the event, when it has any handler.
		/// </summary>
		/// <param name="handler">The event's handlers, or null.</param>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event data.</param>
		public static void Raise<T>(this EventHandler<T> handler, object sender, T e)
		{
			handler?.Invoke(sender, e);
		}
	}
}
