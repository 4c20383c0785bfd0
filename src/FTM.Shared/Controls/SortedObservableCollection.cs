using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FTM.Shared.Controls
{
	/// <summary>
	/// An observable collection whose insertions land in sorted place.
	/// </summary>
	/// <typeparam name="T">The type of the items.</typeparam>
	public class SortedObservableCollection<T> : ObservableCollection<T>
	{
		private readonly Comparison<T> _comparison;

		/// <summary>
		/// Initializes a new instance of the <see cref="SortedObservableCollection{T}"/> class.
		/// </summary>
		/// <param name="comparison">The order of the items.</param>
		/// <param name="items">The first items, already in that order.</param>
		public SortedObservableCollection(Comparison<T> comparison, IEnumerable<T> items)
			: base(items)
		{
			_comparison = comparison;
		}

		/// <summary>
		/// Inserts an item after every item that does not sort after it; the index asked for is not used.
		/// </summary>
		/// <param name="index">The index asked for.</param>
		/// <param name="item">The item to insert.</param>
		protected override void InsertItem(int index, T item)
		{
			index = 0;
			while (index < Count && _comparison(this[index], item) <= 0)
				index++;
			base.InsertItem(index, item);
		}
	}
}
