namespace MyFamily.Shared
{
	/// <summary>
	/// The ID of a place; valid only for a place in the file.
	/// </summary>
	public struct PlaceID
	{
		private readonly int _value;

		private PlaceID(int value)
		{
			_value = value;
		}

		/// <summary>
		/// Gets whether the ID is that of a place in the file.
		/// </summary>
		public bool IsValid
		{
			get { return _value > 0; }
		}

		/// <summary>
		/// Converts an ID to its number.
		/// </summary>
		public static explicit operator int(PlaceID id)
		{
			return id._value;
		}

		/// <summary>
		/// Converts a number to an ID.
		/// </summary>
		public static explicit operator PlaceID(int value)
		{
			return new PlaceID(value);
		}

		/// <summary>
		/// Determines whether two IDs are equal.
		/// </summary>
		public static bool operator ==(PlaceID left, PlaceID right)
		{
			return left._value == right._value;
		}

		/// <summary>
		/// Determines whether two IDs differ.
		/// </summary>
		public static bool operator !=(PlaceID left, PlaceID right)
		{
			return left._value != right._value;
		}

		/// <summary>
		/// Determines whether the object is an equal ID.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is PlaceID && this == (PlaceID)obj;
		}

		/// <summary>
		/// Gets the hash code of the ID.
		/// </summary>
		public override int GetHashCode()
		{
			return _value;
		}
	}
}
