using System.Collections.Generic;

namespace TaldaTor.Shared
{
	/// <summary>
	/// Provides extension methods for collections.
	/// </summary>
	public static class CollectionExtensions
	{
		/// <summary>
		/// Adds the items to the collection, in their order.
		/// </summary>
		/// <param name="collection">The collection to add to.</param>
		/// <param name="items">The items to add.</param>
		public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
		{
			foreach (T item in items)
				collection.Add(item);
		}
	}
}
