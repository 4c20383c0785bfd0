using System.Collections.Generic;

namespace MyFamily.Shared.Interfaces
{
	/// <summary>
	/// The facts of a person or relationship.
	/// </summary>
	public interface IFactContainer
	{
		/// <summary>
		/// Gets all the facts.
		/// </summary>
		IEnumerable<IFact> GetAll();
	}
}
