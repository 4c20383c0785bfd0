using System;

namespace MyFamily.Shared.Interfaces
{
	/// <summary>
	/// A fact of a person or relationship. In its format, "d" stands for the date and "p" for the place.
	/// </summary>
	public interface IFact : IFormattable
	{
		/// <summary>
		/// Gets the place, or null.
		/// </summary>
		IPlace Place { get; }
	}
}
