using System.Collections.Generic;

namespace MyFamily.Shared.Interfaces
{
	/// <summary>
	/// A person of the family-tree file.
	/// </summary>
	public interface IPerson : TaldaTor.Shared.Interfaces.IPerson
	{
		/// <summary>
		/// Gets the ID.
		/// </summary>
		int ID { get; }

		/// <summary>
		/// Gets the name, given names first.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Gets the name in a format: "R" gives "Surname, Given"; any other the name.
		/// </summary>
		/// <param name="format">The format.</param>
		string ToString(string format);

		/// <summary>
		/// Gets the birth, or null.
		/// </summary>
		IFact Birth { get; }

		/// <summary>
		/// Gets the marriage of the preferred relationship, or null.
		/// </summary>
		IFact Marriage { get; }

		/// <summary>
		/// Gets the death, or null.
		/// </summary>
		IFact Death { get; }

		/// <summary>
		/// Gets the partner of the preferred relationship, or null.
		/// </summary>
		IPerson Spouse { get; }

		/// <summary>
		/// Gets the person's own facts.
		/// </summary>
		IFactContainer Facts { get; }

		/// <summary>
		/// Gets the person's relationships.
		/// </summary>
		/// <param name="preferredOnly"><see langword="true"/> for the preferred relationship alone; <see langword="false"/> for all.</param>
		IEnumerable<IRelationship> GetRelationships(bool preferredOnly);
	}
}
