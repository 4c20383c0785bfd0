/*
 * Checks that the place manager derives its tree from comma-separated names, adding placeholder
 * parents for missing levels, and gathers a person's places from their own facts and their
 * relationships' facts.
 */
using System.Linq;
using FTM.Data;
using MyFamily.Shared;
using MyFamily.Shared.Interfaces;
using Xunit;

namespace FTM.UI.Places.Tests
{
	public class PlaceManagerTests
	{
		[Fact]
		public void TheHierarchyComesFromTheNames()
		{
			var data = new DataService();
			PlaceManager places = data.Places;
			IPlace england = places.Add("England", 1);
			IPlace london = places.Add("London, England", 2);
			// Neither Ile-de-France nor France was added, so the manager creates them as parents
			// with invalid IDs.
			IPlace paris = places.Add("Paris, Ile-de-France, France", null);

			IPlace[] roots = places.EnumerateRootPlaces().ToArray();
			Assert.Equal(new[] { "England", "France" }, roots.Select(p => p.Name.ToString()));
			Assert.Equal(new[] { london }, places.GetChildren(england));
			Assert.False(places.HasChildren(london));
			Assert.Same(england, places.GetParent(london));
			Assert.Null(places.GetParent(england));

			IPlace region = places.GetParent(paris);
			IPlace france = places.GetParent(region);
			Assert.False(region.ID.IsValid);
			Assert.False(france.ID.IsValid);
			// Placeholders still get distinct IDs, and Get finds them by those IDs.
			Assert.NotEqual(region.ID, france.ID);
			Assert.Same(france, roots[1]);
			Assert.Same(region, places.Get(region.ID));
			// Placeholders are neither counted nor listed by the database manager.
			Assert.Equal(3, places.Count);
			Assert.Equal(new[] { england, london, paris }, ((IFtmPlaceManager)places).DbManager.EnumerateAllObjectsUsingNonMainDbAccessor());

			// Adding France afterwards returns the existing placeholder object, now with a valid
			// ID, and the count rises to 4.
			Assert.Same(france, places.Add("France", 3));
			Assert.True(france.ID.IsValid);
			Assert.Same(france, places.Get(france.ID));
			Assert.Equal(4, places.Count);
		}

		[Fact]
		public void APersonsPlacesIncludeThoseOfTheRelationships()
		{
			var data = new DataService();
			IPlace london = data.Places.Add("London, England", 1);
			IPlace york = data.Places.Add("York, England", 2);
			Person ann = data.People.Add("Ann", "Smith");
			Person john = data.People.Add("John", "Brown");
			Person mary = data.People.Add("Mary", "Brown");
			ann.Facts.Add(new Fact("Birth", "1850", london));
			ann.Facts.Add(new Fact("Death", "1900", london));
			new Relationship(ann, john).Facts.Add(new Fact("Marriage", "1870", york));

			// London appears once though two facts use it, and York comes from the marriage with
			// John.
			Assert.Equal(new[] { (int)london.ID, (int)york.ID }, data.Places.GetPlacesAssociatedWithPerson(ann.ID));
			// John has places only through the relationship he shares with Ann.
			Assert.True(data.Places.PersonHasAssociatedPlaces(john.ID));
			Assert.False(data.Places.PersonHasAssociatedPlaces(mary.ID));
			Assert.True(john.HasPlaces);
			Assert.False(mary.HasPlaces);
			Assert.Same(john, ann.Spouse);
			Assert.Equal("1870, York, England", string.Format("{0:d, p}", ann.Marriage));
			// Mary is in no relationship, so she has no marriage.
			Assert.Null(mary.Marriage);
		}
	}
}
