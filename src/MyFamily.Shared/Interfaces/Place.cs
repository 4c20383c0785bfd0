namespace MyFamily.Shared.Interfaces
{
	/// <summary>
	/// A place, or a level of a place name that no place in the file names.
	/// </summary>
	public class Place : IPlace
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Place"/> class.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <param name="code">The place authority's code.</param>
		/// <param name="name">The full name.</param>
		public Place(PlaceID id, int? code, string name)
		{
			ID = id;
			Code = code;
			Name = new PlaceName(name);
		}

		/// <summary>
		/// Gets the ID; it changes when a level becomes a place in the file.
		/// </summary>
		public PlaceID ID { get; internal set; }

		/// <summary>
		/// Gets the place authority's code.
		/// </summary>
		public int? Code { get; internal set; }

		/// <summary>
		/// Gets the name.
		/// </summary>
		public PlaceName Name { get; }
	}
}
