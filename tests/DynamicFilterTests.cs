/*
 * Checks colour groups: a person gets the colour of every group holding them, in the order the
 * groups were added.
 */
using System.Drawing;
using FTM.Data;
using Xunit;

namespace FTM.UI.Places.Tests
{
	public class DynamicFilterTests
	{
		[Fact]
		public void APersonHasTheColoursOfItsGroups()
		{
			var filter = new DynamicFilter();
			Assert.False(filter.IsAnyColorGroup());

			filter.AddColorGroup(Color.Red, new[] { 1, 2 });
			filter.AddColorGroup(Color.Blue, new[] { 2 });

			Assert.True(filter.IsAnyColorGroup());
			Assert.Equal(new[] { Color.Red, Color.Blue }, filter.GetPersonColors(2));
			// A person in no group gets an empty list.
			Assert.Empty(filter.GetPersonColors(3));
		}
	}
}
