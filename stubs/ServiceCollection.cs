// A stand-in for the Composite UI Application Block's service collection: only the members that src/ calls.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.CompositeUI
{
	/// <summary>
	/// Holds the services of a work item, one of each type.
	/// </summary>
	public class ServiceCollection
	{
		private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

		/// <summary>
		/// Adds a service under its type.
		/// </summary>
		public void Add<T>(T service)
		{
			_services[typeof(T)] = service;
		}

		/// <summary>
		/// Gets the service of the type, or null when none was added.
		/// </summary>
		public T Get<T>()
		{
			object service;
			return _services.TryGetValue(typeof(T), out service) ? (T)service : default(T);
		}
	}
}
