using FTM.Data.DB;
using MyFamily.Shared;

namespace FTM.Data
{
	/// <summary>
	/// The place manager of the data service, with access to the file's place table.
	/// </summary>
	public class FtmPlaceManager : PlaceManager, IFtmPlaceManager
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FtmPlaceManager"/> class.
		/// </summary>
		/// <param name="persons">The persons whose facts name the places.</param>
		public FtmPlaceManager(PersonManager persons)
			: base(persons)
		{
			DbManager = new PlaceTable(Places);
		}

		/// <summary>
		/// Gets the place table.
		/// </summary>
		public PlaceTable DbManager { get; }
	}
}
