/*
 * Checks the format strings of place names, persons and facts.
 */
using MyFamily.Shared;
using MyFamily.Shared.Interfaces;
using Xunit;

namespace FTM.UI.Places.Tests
{
	public class NameTests
	{
		[Fact]
		public void PlacesPersonsAndFactsAreNamedByTheirFormats()
		{
			var place = new PlaceManager(new PersonManager()).Add("London, England", 1);
			var person = new Person(1, "Ann Mary", "Smith");

			Assert.Equal("London, England", place.Name.ToString("G"));
			// SP gives only the first comma-separated part of the name.
			Assert.Equal("London", place.Name.ToString("SP"));
			// R puts the surname first, then the given names after a comma.
			Assert.Equal("Smith, Ann Mary", person.ToString("R"));
			Assert.Equal("1850, London, England", string.Format("{0:d, p}", new Fact("Birth", "1850", place)));
			// A null date leaves its part empty, so the text begins with the separator.
			Assert.Equal(", London, England", string.Format("{0:d, p}", new Fact("Birth", null, place)));
		}
	}
}
