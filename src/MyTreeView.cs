using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.Places
{
	/// <summary>
	/// Provides a system that exposes methods to navigate, query, and manage a tree structure made up of <see cref="MyTreeViewItem"/> objects. Used in the places dialog.
	/// </summary>
	[StyleTypedProperty(Property = "ItemContainerStyle", StyleTargetType = typeof(MyTreeViewItem))]
	public class MyTreeView : TreeView
	{
		/// <summary>
		/// When implemented in a derived class, returns class-specific <see cref="T:System.Windows.Controls.TreeViewItem"/> object that is used to display the contained item if the item is its own container.
		/// </summary>
		/// <returns></returns>
		protected override DependencyObject GetContainerForItemOverride()
		{
			// Makes the top level use MyTreeViewItem containers, so the focus handling and
			// GetVisualParent apply to those nodes too.
			return new MyTreeViewItem();
		}

		/// <summary>
		/// Prepares the specified element to display the specified item. This method is called immediately before the specified element is displayed.
		/// </summary>
		/// <param name="element">The <see cref="T:System.Windows.Controls.TreeViewItem"/> element that is used to display the specified item.</param>
		/// <param name="item">The item to display.</param>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			base.PrepareContainerForItemOverride(element, item);
		}

		/// <summary>
		/// Determines if the specified item is (or is eligible to be) its own container.
		/// </summary>
		/// <param name="item">The item to check.</param>
		/// <returns><see langword="true"/> if the item is (or is eligible to be) its own container; otherwise, <see langword="false"/>. </returns>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			// Only MyTreeViewItem instances serve as their own container; any other item, such as
			// a view model, gets a new MyTreeViewItem.
			return (item is MyTreeViewItem);
		}
	}
}
