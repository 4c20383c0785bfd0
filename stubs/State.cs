// A stand-in for the Composite UI Application Block's work item state: only the members that src/ calls.
using System.Collections.Generic;

namespace Microsoft.Practices.CompositeUI
{
	/// <summary>
	/// Holds the values of a work item by key.
	/// </summary>
	public class State
	{
		private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		/// <summary>
		/// Gets or sets a value; null when it is not set.
		/// </summary>
		public object this[string key]
		{
			get
			{
				object value;
				return _values.TryGetValue(key, out value) ? value : null;
			}
			set { _values[key] = value; }
		}
	}
}
