using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.Places
{
	/// <summary>
	/// Represents an item in a <see cref="MyTreeView"/>. Used in the places dialog.
	/// </summary>
	[StyleTypedProperty(Property = "ItemContainerStyle", StyleTargetType = typeof(MyTreeViewItem))]
	public class MyTreeViewItem : TreeViewItem
	{
		/// <summary>
		/// When implemented in a derived class, returns class-specific <see cref="T:System.Windows.Controls.TreeViewItem"/> The container for the item.
		/// </summary>
		/// <returns></returns>
		protected override DependencyObject GetContainerForItemOverride()
		{
			// Nested levels also get MyTreeViewItem containers, so every depth of the tree shares
			// the same behaviour.
			return new MyTreeViewItem();
		}

		/// <summary>
		/// Called before the <see cref="E:System.Windows.UIElement.GotFocus"/> event occurs.
		/// </summary>
		/// <param name="e">The event data for the event.</param>
		protected override void OnGotFocus(RoutedEventArgs e)
		{
			// Focusing a node, whether by keyboard or by clicking a child element, selects it. The
			// event is raised again here in place of calling the base handler.
			IsSelected = true;
			this.RaiseEvent(e);
		}

		/// <summary>
		/// Determines if the specified item is (or is eligible to be) its own container.
		/// </summary>
		/// <param name="item">The item to check.</param>
		/// <returns><see langword="true"/> if the item is (or is eligible to be) its own container; otherwise, <see langword="false"/>. </returns>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return (item is MyTreeViewItem);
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
		/// Gets the visual parent.
		/// </summary>
		/// <returns>The visual tree parent for the view, or <see langword="null"/>.</returns>
		public FrameworkElement GetVisualParent()
		{
			// Used by TreeViewItemBehavior to walk up the visual tree until it finds an element
			// whose data context is the PlacesViewModel.
			return this.VisualParent as FrameworkElement;
		}
	}
}
