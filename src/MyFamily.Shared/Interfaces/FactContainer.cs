using System.Collections.Generic;

namespace MyFamily.Shared.Interfaces
{
	/// <summary>
	/// The facts of a person or relationship, in the order added.
	/// </summary>
	public class FactContainer : IFactContainer
	{
		private readonly List<IFact> _facts = new List<IFact>();

		/// <summary>
		/// Adds a fact.
		/// </summary>
		/// <param name="fact">The fact.</param>
		public void Add(IFact fact)
		{
			_facts.Add(fact);
		}

		/// <summary>
		/// Gets all the facts.
		/// </summary>
		public IEnumerable<IFact> GetAll()
		{
			return _facts;
		}
	}
}
