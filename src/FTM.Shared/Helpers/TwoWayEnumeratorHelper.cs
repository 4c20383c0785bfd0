using System.Collections.Generic;

namespace FTM.Shared.Helpers
{
	/// <summary>
	/// Provides two-way enumerators.
	/// </summary>
	public static class TwoWayEnumeratorHelper
	{
		/// <summary>
		/// Gets an enumerator that pulls the sequence on demand and can step back over what it pulled.
		/// </summary>
		/// <param name="source">The sequence.</param>
		/// <returns>The enumerator, before the first item.</returns>
		public static ITwoWayEnumerator<T> GetTwoWayEnumerator<T>(this IEnumerable<T> source)
		{
			return new TwoWayEnumerator<T>(source);
		}
	}
}
