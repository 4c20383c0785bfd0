using System.Windows.Controls;

namespace FTM.UI.Places
{
	/// <summary>
	/// Arranges content in a single line that can be oriented either vertically or horizontally. Used in the places dialog.
	/// </summary>
	/// <seealso cref="System.Windows.Controls.VirtualizingPanel" />
	public class MyVirtualizingStackPanel : VirtualizingStackPanel
	{
		/// <summary>
		/// Brings the item specified by the <paramref name="index" /> parameter into view.
		/// </summary>
		/// <param name="index">The index of the item to bring into view.</param>
		public void BringIntoView(int index)
		{
			// Exposes the protected BringIndexIntoView, which creates the container for a
			// virtualized item that has not been generated yet.
			this.BringIndexIntoView(index);
		}
	}
}
