using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace FTM.Data
{
	/// <summary>
	/// The colour groups of the file: each a colour and the persons in it.
	/// </summary>
	public class DynamicFilter
	{
		private readonly List<KeyValuePair<Color, HashSet<int>>> _colorGroups = new List<KeyValuePair<Color, HashSet<int>>>();

		/// <summary>
		/// Adds a colour group.
		/// </summary>
		/// <param name="color">The colour.</param>
		/// <param name="personIds">The IDs of the persons in the group.</param>
		public void AddColorGroup(Color color, IEnumerable<int> personIds)
		{
			_colorGroups.Add(new KeyValuePair<Color, HashSet<int>>(color, new HashSet<int>(personIds)));
		}

		/// <summary>
		/// Gets whether any colour group is defined.
		/// </summary>
		public bool IsAnyColorGroup()
		{
			return _colorGroups.Count > 0;
		}

		/// <summary>
		/// Gets the colours of the groups that the person is in.
		/// </summary>
		/// <param name="personId">The person's ID.</param>
		public IList<Color> GetPersonColors(int personId)
		{
			return _colorGroups.Where(g => g.Value.Contains(personId)).Select(g => g.Key).ToList();
		}
	}
}
