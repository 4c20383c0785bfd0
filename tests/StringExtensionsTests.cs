/*
 * Checks that ToToolTip cuts long text to 1023 characters ending in an ellipsis and leaves short
 * text unchanged.
 */
using Xunit;

namespace FTM.UI.Places.Tests
{
	public class StringExtensionsTests
	{
		[Fact]
		public void ToToolTipCutsALongTextTo1023Characters()
		{
			string text = new string('a', 2000).ToToolTip();

			Assert.Equal(1023, text.Length);
			Assert.EndsWith("aaa...", text);
			Assert.Equal("short", "short".ToToolTip());
		}
	}
}
