namespace MyFamily.Shared.Interfaces
{
	/// <summary>
	/// A relationship of two persons.
	/// </summary>
	public interface IRelationship
	{
		/// <summary>
		/// Gets the facts of the relationship.
		/// </summary>
		IFactContainer Facts { get; }
	}
}
