namespace MyFamily.Shared.Interfaces
{
	/// <summary>
	/// A person that knows whether any of its facts has a place.
	/// </summary>
	public interface IPerson2 : IPerson
	{
		/// <summary>
		/// Gets whether a fact of the person, or of the person's relationships, has a place.
		/// </summary>
		bool HasPlaces { get; }
	}
}
