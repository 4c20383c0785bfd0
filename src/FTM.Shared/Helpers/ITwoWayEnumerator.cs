namespace FTM.Shared.Helpers
{
	/// <summary>
	/// An enumerator that can step back as well as forward.
	/// </summary>
	/// <typeparam name="T">The type of the items.</typeparam>
	public interface ITwoWayEnumerator<T>
	{
		/// <summary>
		/// Gets the current item; the default value before the first move.
		/// </summary>
		T Current { get; }

		/// <summary>
		/// Moves to the next item.
		/// </summary>
		/// <returns><see langword="false"/> past the last item; otherwise, <see langword="true"/>.</returns>
		bool MoveNext();

		/// <summary>
		/// Moves to the previous item.
		/// </summary>
		/// <returns><see langword="false"/> before the first item; otherwise, <see langword="true"/>.</returns>
		bool MovePrevious();

		/// <summary>
		/// Gets or sets whether the sequence runs in the reverse of the searched direction.
		/// </summary>
		bool ReverseEnumeratorDirection { get; set; }
	}
}
