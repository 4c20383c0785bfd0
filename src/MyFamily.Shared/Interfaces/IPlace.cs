namespace MyFamily.Shared.Interfaces
{
	/// <summary>
	/// A place of the family-tree file.
	/// </summary>
	public interface IPlace
	{
		/// <summary>
		/// Gets the ID; not valid for a level of a name that no place in the file names.
		/// </summary>
		PlaceID ID { get; }

		/// <summary>
		/// Gets the place authority's code: null when unresolved, below -1 when partly resolved, else resolved.
		/// </summary>
		int? Code { get; }

		/// <summary>
		/// Gets the name.
		/// </summary>
		PlaceName Name { get; }
	}
}
