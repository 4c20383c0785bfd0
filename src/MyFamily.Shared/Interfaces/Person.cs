using System.Collections.Generic;
using System.Linq;

namespace MyFamily.Shared.Interfaces
{
	/// <summary>
	/// A person, with facts and relationships; the first relationship is the preferred one.
	/// </summary>
	public class Person : IPerson2
	{
		private readonly string _givenNames;
		private readonly string _surname;

		/// <summary>
		/// Initializes a new instance of the <see cref="Person"/> class.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <param name="givenNames">The given names.</param>
		/// <param name="surname">The surname.</param>
		public Person(int id, string givenNames, string surname)
		{
			ID = id;
			_givenNames = givenNames;
			_surname = surname;
		}

		/// <summary>
		/// Gets the ID.
		/// </summary>
		public int ID { get; }

		/// <summary>
		/// Gets the name, given names first.
		/// </summary>
		public string Name
		{
			get { return _givenNames + " " + _surname; }
		}

		/// <summary>
		/// Gets the name in a format: "R" gives "Surname, Given"; any other the name.
		/// </summary>
		/// <param name="format">The format.</param>
		public string ToString(string format)
		{
			return format == "R" ? _surname + ", " + _givenNames : Name;
		}

		/// <summary>
		/// Gets the person's own facts.
		/// </summary>
		public FactContainer Facts { get; } = new FactContainer();

		IFactContainer IPerson.Facts
		{
			get { return Facts; }
		}

		/// <summary>
		/// Gets the relationships, the preferred one first.
		/// </summary>
		internal List<Relationship> Relationships { get; } = new List<Relationship>();

		/// <summary>
		/// Gets the person's relationships.
		/// </summary>
		/// <param name="preferredOnly"><see langword="true"/> for the preferred relationship alone; <see langword="false"/> for all.</param>
		public IEnumerable<IRelationship> GetRelationships(bool preferredOnly)
		{
			return preferredOnly ? Relationships.Take(1) : Relationships;
		}

		/// <summary>
		/// Gets the birth, or null.
		/// </summary>
		public IFact Birth
		{
			get { return Find(Facts, "Birth"); }
		}

		/// <summary>
		/// Gets the death, or null.
		/// </summary>
		public IFact Death
		{
			get { return Find(Facts, "Death"); }
		}

		/// <summary>
		/// Gets the marriage of the preferred relationship, or null.
		/// </summary>
		public IFact Marriage
		{
			get { return Relationships.Count == 0 ? null : Find(Relationships[0].Facts, "Marriage"); }
		}

		/// <summary>
		/// Gets the partner of the preferred relationship, or null.
		/// </summary>
		public IPerson Spouse
		{
			get
			{
				if (Relationships.Count == 0)
					return null;
				return Relationships[0].Partner1 == this ? Relationships[0].Partner2 : Relationships[0].Partner1;
			}
		}

		/// <summary>
		/// Gets whether a fact of the person, or of the person's relationships, has a place.
		/// </summary>
		public bool HasPlaces
		{
			get { return GetFactsWithRelationships(this).Any(f => f.Place != null); }
		}

		/// <summary>
		/// Gets the facts of the person and of the person's relationships.
		/// </summary>
		internal static IEnumerable<IFact> GetFactsWithRelationships(IPerson person)
		{
			return person.Facts.GetAll().Concat(person.GetRelationships(false).SelectMany(r => r.Facts.GetAll()));
		}

		private static IFact Find(FactContainer facts, string type)
		{
			return facts.GetAll().OfType<Fact>().FirstOrDefault(f => f.Type == type);
		}
	}
}
