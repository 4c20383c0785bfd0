using System.Collections.Generic;
using MyFamily.Shared.Interfaces;

namespace FTM.Data.DB
{
	/// <summary>
	/// The table of the places in the file.
	/// </summary>
	public class PlaceTable
	{
		private readonly List<IPlace> _places;

		/// <summary>
		/// Initializes a new instance of the <see cref="PlaceTable"/> class.
		/// </summary>
		/// <param name="places">The live list of the places in the file.</param>
		public PlaceTable(List<IPlace> places)
		{
			_places = places;
		}

		/// <summary>
		/// Gets every place record of the file from a snapshot, so that a background reader never reads the live list.
		/// </summary>
		public IEnumerable<IPlace> EnumerateAllObjectsUsingNonMainDbAccessor()
		{
			return _places.ToArray();
		}
	}
}
