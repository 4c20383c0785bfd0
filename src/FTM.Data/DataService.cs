using MyFamily.Shared;

namespace FTM.Data
{
	/// <summary>
	/// The data of the open family-tree file, kept in memory; whoever opens the file fills it.
	/// </summary>
	public class DataService : IDataService
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DataService"/> class, with no data.
		/// </summary>
		public DataService()
		{
			People = new PersonManager();
			Places = new FtmPlaceManager(People);
		}

		/// <summary>
		/// Gets the places.
		/// </summary>
		public PlaceManager Places { get; }

		/// <summary>
		/// Gets the persons.
		/// </summary>
		public PersonManager People { get; }

		/// <summary>
		/// Gets the colour groups.
		/// </summary>
		public DynamicFilter DynamicFilter { get; } = new DynamicFilter();
	}
}
