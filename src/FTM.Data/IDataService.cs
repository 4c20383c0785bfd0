using MyFamily.Shared;

namespace FTM.Data
{
	/// <summary>
	/// The data of the open family-tree file.
	/// </summary>
	public interface IDataService
	{
		/// <summary>
		/// Gets the places.
		/// </summary>
		PlaceManager Places { get; }

		/// <summary>
		/// Gets the persons.
		/// </summary>
		PersonManager People { get; }

		/// <summary>
		/// Gets the colour groups.
		/// </summary>
		DynamicFilter DynamicFilter { get; }
	}
}
