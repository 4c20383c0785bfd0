using FTM.Data.DB;

namespace FTM.Data
{
	/// <summary>
	/// A place manager with access to the file's place table.
	/// </summary>
	public interface IFtmPlaceManager
	{
		/// <summary>
		/// Gets the place table.
		/// </summary>
		PlaceTable DbManager { get; }
	}
}
