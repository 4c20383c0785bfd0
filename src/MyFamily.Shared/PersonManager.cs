using System.Collections.Generic;
using MyFamily.Shared.Interfaces;

namespace MyFamily.Shared
{
	/// <summary>
	/// The persons of the family-tree file, kept in memory.
	/// </summary>
	public class PersonManager
	{
		private readonly List<IPerson> _persons = new List<IPerson>();

		/// <summary>
		/// Gets the number of persons in the file.
		/// </summary>
		public int Count
		{
			get { return _persons.Count; }
		}

		/// <summary>
		/// Adds a person to the file, with the next ID.
		/// </summary>
		/// <param name="givenNames">The given names.</param>
		/// <param name="surname">The surname.</param>
		/// <returns>The new person.</returns>
		public Person Add(string givenNames, string surname)
		{
			var person = new Person(_persons.Count + 1, givenNames, surname);
			_persons.Add(person);
			return person;
		}

		/// <summary>
		/// Gets the person with the ID, or null.
		/// </summary>
		/// <param name="id">The ID.</param>
		public IPerson Get(int id)
		{
			return id > 0 && id <= _persons.Count ? _persons[id - 1] : null;
		}

		/// <summary>
		/// Gets all the persons of the file.
		/// </summary>
		public IEnumerable<IPerson> GetAll()
		{
			return _persons;
		}
	}
}
