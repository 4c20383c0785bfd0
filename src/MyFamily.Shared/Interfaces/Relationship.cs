namespace MyFamily.Shared.Interfaces
{
	/// <summary>
	/// A couple, with the facts of the relationship.
	/// </summary>
	public class Relationship : IRelationship
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Relationship"/> class and adds it to both persons.
		/// </summary>
		/// <param name="partner1">One partner.</param>
		/// <param name="partner2">The other partner.</param>
		public Relationship(Person partner1, Person partner2)
		{
			Partner1 = partner1;
			Partner2 = partner2;
			partner1.Relationships.Add(this);
			partner2.Relationships.Add(this);
		}

		/// <summary>
		/// Gets one partner.
		/// </summary>
		internal Person Partner1 { get; }

		/// <summary>
		/// Gets the other partner.
		/// </summary>
		internal Person Partner2 { get; }

		/// <summary>
		/// Gets the facts of the relationship.
		/// </summary>
		public FactContainer Facts { get; } = new FactContainer();

		IFactContainer IRelationship.Facts
		{
			get { return Facts; }
		}
	}
}
