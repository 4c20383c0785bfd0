/*
 * Checks stepping of a two-way enumerator over a two-item array.
 */
using FTM.Shared.Helpers;
using Xunit;

namespace FTM.UI.Places.Tests
{
	public class TwoWayEnumeratorTests
	{
		[Fact]
		public void StepsForwardAndBackOverWhatItPulled()
		{
			var enumerator = TwoWayEnumeratorHelper.GetTwoWayEnumerator(new[] { "A", "B" });

			// Current is null before the first MoveNext.
			Assert.Null(enumerator.Current);
			Assert.False(enumerator.MovePrevious());
			Assert.True(enumerator.MoveNext());
			Assert.True(enumerator.MoveNext());
			Assert.Equal("B", enumerator.Current);
			// The failed step past the end stays on B, so one step back gives A.
			Assert.False(enumerator.MoveNext());
			Assert.True(enumerator.MovePrevious());
			Assert.Equal("A", enumerator.Current);
			// The failed step before the start stays on A, so the next step forward gives B.
			Assert.False(enumerator.MovePrevious());
			Assert.True(enumerator.MoveNext());
			Assert.Equal("B", enumerator.Current);
		}
	}
}
