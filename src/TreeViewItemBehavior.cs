using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.Places
{
	/// <summary>
	/// Provides a behavior that causes a view model item in a tree to be selected and brought into the active view.
	/// </summary>
	public static class TreeViewItemBehavior
	{
		/// <summary>
		/// Identifies the <c>IsBroughtIntoViewWhenSelected</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsBroughtIntoViewWhenSelectedProperty = DependencyProperty.RegisterAttached(
			"IsBroughtIntoViewWhenSelected",
			typeof(bool),
			typeof(TreeViewItemBehavior),
			new UIPropertyMetadata(false, OnIsBroughtIntoViewWhenSelectedChanged));

		/// <summary>
		/// Gets the view state of the <c>IsBroughtIntoViewWhenSelected</c> dependency property.
		/// </summary>
		/// <param name="treeViewItem"><see cref="TreeViewItem"/> object whose view state is sought.</param>
		/// <returns><see langword="true"/> is the object's <c>IsBroughtIntoViewWhenSelected</c> is true; otherwise, <see langword="false"/>.</returns>
		public static bool GetIsBroughtIntoViewWhenSelected(TreeViewItem treeViewItem)
		{
			return (bool)treeViewItem.GetValue(IsBroughtIntoViewWhenSelectedProperty);
		}

		/// <summary>
		/// Sets the view state of the <c>IsBroughtIntoViewWhenSelected</c> dependency property.
		/// </summary>
		/// <param name="treeViewItem"><see cref="TreeViewItem"/> object whose view state is to be set.</param>
		/// <param name="value">The view state value to set.</param>
		public static void SetIsBroughtIntoViewWhenSelected(TreeViewItem treeViewItem, bool value)
		{
			treeViewItem.SetValue(IsBroughtIntoViewWhenSelectedProperty, value);
		}

		private static void OnIsBroughtIntoViewWhenSelectedChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
		{
			TreeViewItem item = depObj as TreeViewItem;
			if (item == null)
				return;

			if (!(e.NewValue is bool))
				return;

			if ((bool)e.NewValue)
				item.Selected += OnTreeViewItemSelected;
			else
				item.Selected -= OnTreeViewItemSelected;
		}

		private static void OnTreeViewItemSelected(object sender, RoutedEventArgs e)
		{
			// Only react to the Selected event raised by the TreeViewItem
			// whose IsSelected property was modified.  Ignore all ancestors
			// who are merely reporting that a descendant's Selected fired.
			if (sender != e.OriginalSource)
				return;

			TreeViewItem item = e.OriginalSource as TreeViewItem;
			if ((item != null) && item.IsSelected)
			{
				TreeViewItemViewModel vmItem = item.DataContext as TreeViewItemViewModel;

				TreeViewItemViewModel vm = GetPlacesViewModel(item)?.SelectedItem;
				// Scrolls only when the main view model's selection differs from this item, so
				// selecting through the UI does not scroll again.
				if (vm == null || vm.Equals(vmItem))
					return;

				item.BringIntoView();
			}
		}

		private static PlacesViewModel GetPlacesViewModel(FrameworkElement element)
		{
			if (element == null)
				return null;
			PlacesViewModel pvm = element.DataContext as PlacesViewModel;
			if (pvm != null)
				return pvm;
			// Only MyTreeViewItem is walked upward, so a plain TreeViewItem without the
			// PlacesViewModel as data context gives null.
			FrameworkElement parent = (element as MyTreeViewItem)?.GetVisualParent();
			if (parent == null)
				return null;
			return GetPlacesViewModel(parent);
		}
	}
}
