namespace MyFamily.Shared.Interfaces
{
	/// <summary>
	/// The name of a place, from the place itself to the widest level, its levels parted by commas.
	/// </summary>
	public class PlaceName
	{
		private readonly string _name;

		/// <summary>
		/// Initializes a new instance of the <see cref="PlaceName"/> class.
		/// </summary>
		/// <param name="name">The full name, such as "London, England".</param>
		public PlaceName(string name)
		{
			_name = name;
		}

		/// <summary>
		/// Gets the full name.
		/// </summary>
		public override string ToString()
		{
			return _name;
		}

		/// <summary>
		/// Gets the name in a format: "SP" the place's own part, before the first comma; "G" the full name.
		/// </summary>
		/// <param name="format">The format.</param>
		public string ToString(string format)
		{
			int comma = _name.IndexOf(',');
			return format == "SP" && comma >= 0 ? _name.Substring(0, comma).Trim() : _name;
		}
	}
}
