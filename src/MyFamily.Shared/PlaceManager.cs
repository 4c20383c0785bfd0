using System;
using System.Collections.Generic;
using System.Linq;
using MyFamily.Shared.Interfaces;

namespace MyFamily.Shared
{
	/// <summary>
	/// The places of the family-tree file, kept in memory, with the hierarchy that their names give:
	/// "London, England" is a child of "England". A level that no place in the file names is still in
	/// the hierarchy, with an ID that is not valid and differs from every other such level's.
	/// </summary>
	public class PlaceManager
	{
		private readonly PersonManager _persons;
		private readonly Dictionary<string, Place> _levels = new Dictionary<string, Place>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<PlaceID, Place> _byId = new Dictionary<PlaceID, Place>();
		private readonly Dictionary<string, List<IPlace>> _children = new Dictionary<string, List<IPlace>>(StringComparer.OrdinalIgnoreCase);
		private readonly List<IPlace> _roots = new List<IPlace>();

		/// <summary>
		/// Initializes a new instance of the <see cref="PlaceManager"/> class.
		/// </summary>
		/// <param name="persons">The persons whose facts name the places.</param>
		public PlaceManager(PersonManager persons)
		{
			_persons = persons;
		}

		/// <summary>
		/// Gets the places in the file, in the order added.
		/// </summary>
		protected List<IPlace> Places { get; } = new List<IPlace>();

		/// <summary>
		/// Gets the number of places in the file.
		/// </summary>
		public int Count
		{
			get { return Places.Count; }
		}

		/// <summary>
		/// Adds a place to the file, with the next ID, unless the file has it already.
		/// </summary>
		/// <param name="name">The full name, such as "London, England".</param>
		/// <param name="code">The place authority's code, or null when unresolved.</param>
		/// <returns>The place of that name.</returns>
		public IPlace Add(string name, int? code)
		{
			Place place = GetLevel(name.Trim());
			if (!place.ID.IsValid)
			{
				_byId.Remove(place.ID);
				place.ID = (PlaceID)(Places.Count + 1);
				place.Code = code;
				Places.Add(place);
				_byId.Add(place.ID, place);
			}
			return place;
		}

		/// <summary>
		/// Gets the place with the ID, or null.
		/// </summary>
		/// <param name="id">The ID.</param>
		public IPlace Get(PlaceID id)
		{
			Place place;
			return _byId.TryGetValue(id, out place) ? place : null;
		}

		/// <summary>
		/// Gets the places whose names have one level.
		/// </summary>
		public IEnumerable<IPlace> EnumerateRootPlaces()
		{
			return _roots;
		}

		/// <summary>
		/// Gets the places one level below the place.
		/// </summary>
		/// <param name="place">The place.</param>
		public IEnumerable<IPlace> GetChildren(IPlace place)
		{
			List<IPlace> children;
			return _children.TryGetValue(place.Name.ToString(), out children) ? children : Enumerable.Empty<IPlace>();
		}

		/// <summary>
		/// Gets whether any place is one level below the place.
		/// </summary>
		/// <param name="place">The place.</param>
		public bool HasChildren(IPlace place)
		{
			return _children.ContainsKey(place.Name.ToString());
		}

		/// <summary>
		/// Gets the place one level above the place, or null for a root.
		/// </summary>
		/// <param name="place">The place.</param>
		public IPlace GetParent(IPlace place)
		{
			string parentName = GetParentName(place.Name.ToString());
			return parentName == null ? null : _levels[parentName];
		}

		/// <summary>
		/// Gets the IDs of the places on the person's facts and on the facts of the person's relationships, each once.
		/// </summary>
		/// <param name="personId">The person's ID.</param>
		public IEnumerable<int> GetPlacesAssociatedWithPerson(int personId)
		{
			return Person.GetFactsWithRelationships(_persons.Get(personId))
				.Where(f => f.Place != null)
				.Select(f => (int)f.Place.ID)
				.Distinct();
		}

		/// <summary>
		/// Gets whether a fact of the person, or of the person's relationships, has a place.
		/// </summary>
		/// <param name="personId">The person's ID.</param>
		public bool PersonHasAssociatedPlaces(int personId)
		{
			return GetPlacesAssociatedWithPerson(personId).Any();
		}

		/// <summary>
		/// Gets the level of the name, adding it and the levels above it that are missing, as places not in the file.
		/// </summary>
		private Place GetLevel(string name)
		{
			Place level;
			if (_levels.TryGetValue(name, out level))
				return level;

			level = new Place((PlaceID)(-1 - _levels.Count), null, name);
			_levels.Add(name, level);
			_byId.Add(level.ID, level);
			string parentName = GetParentName(name);
			if (parentName == null)
				_roots.Add(level);
			else
			{
				GetLevel(parentName);
				List<IPlace> siblings;
				if (!_children.TryGetValue(parentName, out siblings))
					_children.Add(parentName, siblings = new List<IPlace>());
				siblings.Add(level);
			}
			return level;
		}

		private static string GetParentName(string name)
		{
			int comma = name.IndexOf(',');
			return comma < 0 ? null : name.Substring(comma + 1).Trim();
		}
	}
}
