using System.Collections.Generic;

namespace FTM.Shared.Helpers
{
	/// <summary>
	/// Pulls a lazy sequence on demand and remembers what it pulled, so that it can step back.
	/// </summary>
	/// <typeparam name="T">The type of the items.</typeparam>
	internal class TwoWayEnumerator<T> : ITwoWayEnumerator<T>
	{
		private readonly IEnumerator<T> _source;
		private readonly List<T> _pulled = new List<T>();
		private int _index = -1;

		public TwoWayEnumerator(IEnumerable<T> source)
		{
			_source = source.GetEnumerator();
		}

		public T Current
		{
			get { return _index < 0 ? default(T) : _pulled[_index]; }
		}

		public bool ReverseEnumeratorDirection { get; set; }

		public bool MoveNext()
		{
			// A failed move keeps the current item.
			if (_index + 1 == _pulled.Count)
			{
				if (!_source.MoveNext())
					return false;
				_pulled.Add(_source.Current);
			}
			_index++;
			return true;
		}

		public bool MovePrevious()
		{
			if (_index <= 0)
				return false;
			_index--;
			return true;
		}
	}
}
