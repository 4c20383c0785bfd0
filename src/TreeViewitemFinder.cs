using System.Windows;

namespace FTM.UI.Places
{
	/// <summary>
	/// Provides the method to find a <see cref="T:System.Windows.Controls.TreeViewItem"/> matching a given <see cref="TreeViewItemViewModel"/>. Used in the places dialog.
	/// </summary>
	public static class TreeViewitemFinder
	{
		/// <summary>
		/// Brings the tree view item into view.
		/// </summary>
		/// <param name="treeView">The tree view control.</param>
		/// <param name="pvm">The view model for the entire tree.</param>
		/// <param name="item">The item in the tree.</param>
		public static void BringTreeViewItemIntoView(this System.Windows.Controls.TreeView treeView, PlacesViewModel pvm, TreeViewItemViewModel item)
		{
			// The static state is cleared at the start of each call, with the handlers of any older
			// walk still waiting for a generator, so a new request drops that walk.
			if (pvm?.Items == null || treeView == null)
				return;

			foreach (var generator in _dictItems.Keys)
				generator.StatusChanged -= OnItemContainerGeneratorStatusChanged;
			_dictItems.Clear();
			BringTreeViewItemIntoViewImpl(treeView, pvm, item);
		}

		/// <summary>
		/// Brings the tree view item into view.
		/// </summary>
		/// <param name="treeView">The tree view control.</param>
		/// <param name="pvm">The view model for the entire tree.</param>
		/// <param name="item">The item in the tree.</param>
		/// <returns>Always <see langword="null"/>.</returns>
		public static System.Windows.Controls.TreeViewItem BringTreeViewItemIntoViewImpl(this System.Windows.Controls.TreeView treeView, PlacesViewModel pvm, TreeViewItemViewModel item)
		{
			try
			{
				// Holds one index per level, from the root down to the item; each level is brought
				// into view after its parent's container exists.
				_indexes = BuildIndexList(pvm, item);
				_lastIndex = 0;
				BringItem(treeView, _indexes[0]);
				// StatusChanged only fires when containers are generated again, so the first level
				// is also tried at once for the case where they already exist.
				BringNextNode(treeView.ItemContainerGenerator);	// if node is already generated (i.e. StatusChanged won't get called)
			}
			catch { }

			return null;
		}

		private static void BringItem(System.Windows.Controls.ItemsControl itemsControl, int index)
		{
			// Removed first, so a generator that BringNextNode already subscribed gets one handler.
			itemsControl.ItemContainerGenerator.StatusChanged -= OnItemContainerGeneratorStatusChanged;
			itemsControl.ItemContainerGenerator.StatusChanged += OnItemContainerGeneratorStatusChanged;
			// A generator is registered only once, so a later index for the same generator is
			// ignored until the entry is removed.
			if (!_dictItems.ContainsKey(itemsControl.ItemContainerGenerator))
				_dictItems.Add(itemsControl.ItemContainerGenerator, new DataItemsStruct(itemsControl, index));
		}

		private static void BringNextNode(System.Windows.Controls.ItemContainerGenerator itemContainer)
		{
			DataItemsStruct data;
			if (_dictItems.TryGetValue(itemContainer, out data))
			{
				try
				{
					var msp = FindVisualChild<MyVirtualizingStackPanel>(data.ItemsControl);
					msp.BringIntoView(data.Index);

					// Unsubscribed and removed before moving to the next level, so the same level
					// is not processed twice.
					itemContainer.StatusChanged -= OnItemContainerGeneratorStatusChanged;
					_dictItems.Remove(itemContainer);

					var item = data.ItemsControl.ItemContainerGenerator.ContainerFromIndex(data.Index);
					var tvi = (System.Windows.Controls.ItemsControl)item;
					// Subscribed before the next level is registered, so that level's generation
					// raises a further StatusChanged.
					tvi.ItemContainerGenerator.StatusChanged += OnItemContainerGeneratorStatusChanged;
					if (++_lastIndex < _indexes.Length)
						BringItem(tvi, _indexes[_lastIndex]);
				}
				catch { }
			}
		}

		private static void OnItemContainerGeneratorStatusChanged(object sender, System.EventArgs e)
		{
			var gen = sender as System.Windows.Controls.ItemContainerGenerator;
			if (gen == null)
				return;
			// Only a finished generation is acted on; intermediate states are ignored.
			if (gen.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
				return;

			BringNextNode(gen);
		}

		private static int[] BuildIndexList(PlacesViewModel pvm, TreeViewItemViewModel vm)
		{
			TreeViewItemViewModel item = vm;
			System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
			while (item != null)
			{
				// Walks from the item up to the root, then reverses, so index 0 is the top-level
				// position.
				list.Add(GetIndex(pvm, item));
				item = item.Parent;
			}
			list.Reverse();
			return list.ToArray();
		}

		private static int GetIndex(PlacesViewModel pvm, TreeViewItemViewModel vm)
		{
			object viewModel = (object)vm.Parent ?? pvm;
			if (viewModel is TreeViewItemViewModel)
			{
				TreeViewItemViewModel item = (TreeViewItemViewModel)viewModel;
				// Loading the parent's children first makes sure the item is in Children before
				// its index is read.
				item.LoadChildren();
				return item.Children.IndexOf(vm);
			}
			else if (viewModel is PlacesViewModel)
				return ((PlacesViewModel)viewModel).Items.IndexOf(vm);
			else
				return -1;
		}

        private static T FindVisualChild<T>(System.Windows.Media.Visual visual) where T : System.Windows.Media.Visual
		{
			// Depth-first search that returns the first match, checking each child before its
			// descendants.
			for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(visual); i++)
			{
				System.Windows.Media.Visual child = (System.Windows.Media.Visual)System.Windows.Media.VisualTreeHelper.GetChild(visual, i);
				if (child != null)
				{
					T correctlyTyped = child as T;
					if (correctlyTyped != null)
						return correctlyTyped;

					T descendent = FindVisualChild<T>(child);
					if (descendent != null)
						return descendent;
				}
			}
			return null;
		}

		private static int[] _indexes;
		private static int _lastIndex = 0;
		private static System.Collections.Generic.Dictionary<System.Windows.Controls.ItemContainerGenerator, DataItemsStruct> _dictItems = new System.Collections.Generic.Dictionary<System.Windows.Controls.ItemContainerGenerator, DataItemsStruct>();

        private struct DataItemsStruct
        {
            public System.Windows.Controls.ItemsControl ItemsControl
            {
                get; set;
            }

            public int Index
            {
                get; set;
            }

            public DataItemsStruct(System.Windows.Controls.ItemsControl itemsControl, int index)
            {
                ItemsControl = itemsControl;
                Index = index;
            }
        }
    }
}
