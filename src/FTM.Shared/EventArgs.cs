using System;

namespace FTM.Shared
{
	/// <summary>
	/// Event data that carries one value.
	/// </summary>
	/// <typeparam name="T">The type of the value.</typeparam>
	public class EventArgs<T> : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="EventArgs{T}"/> class.
		/// </summary>
		/// <param name="data">The value.</param>
		public EventArgs(T data)
		{
			Data = data;
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		public T Data { get; }
	}
}
