using System;
using System.Text;

namespace MyFamily.Shared.Interfaces
{
	/// <summary>
	/// A fact: what happened, when and where.
	/// </summary>
	public class Fact : IFact
	{
		private readonly string _date;

		/// <summary>
		/// Initializes a new instance of the <see cref="Fact"/> class.
		/// </summary>
		/// <param name="type">What happened, such as "Birth".</param>
		/// <param name="date">The date, or null.</param>
		/// <param name="place">The place, or null.</param>
		public Fact(string type, string date, IPlace place)
		{
			Type = type;
			_date = date;
			Place = place;
		}

		/// <summary>
		/// Gets what happened.
		/// </summary>
		internal string Type { get; }

		/// <summary>
		/// Gets the place, or null.
		/// </summary>
		public IPlace Place { get; }

		/// <summary>
		/// Formats the fact: "d" gives the date, "p" the full place name, and any other character stands as it is.
		/// </summary>
		/// <param name="format">The format, such as "d, p".</param>
		/// <param name="formatProvider">Not used.</param>
		public string ToString(string format, IFormatProvider formatProvider)
		{
			var text = new StringBuilder();
			foreach (char c in format)
			{
				if (c == 'd')
					text.Append(_date);
				else if (c == 'p')
					text.Append(Place?.Name);
				else
					text.Append(c);
			}
			return text.ToString();
		}
	}
}
