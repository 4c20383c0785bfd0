/*
 * Code-behind for a view that pairs a search text box with a tree of places. Typing restarts a 500
 * ms timer whose tick runs the view model's SearchNext command, while Return runs it at once. Up
 * or Down clears the text and moves focus to the tree. When the tree loads, the view watches its
 * inner ScrollViewer's vertical scroll bar and gives the view model a right margin that matches
 * the bar's width. A right click focuses the tree item under the pointer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.ComponentModel;

using WFI = System.Windows.Forms.Integration;

namespace FTM.UI.Places
{
    /// <summary>
    /// Interaction logic for PlacesListView.xaml
    /// </summary>
    public partial class PlacesListView : UserControl
    {
        /// <summary>
        /// This width is applied to ColorColumn each time the tree raises Loaded.
        /// </summary>
        private const int DefaultColorColumnWidth = 50;
        private DispatcherTimer KeyPressTimer;

        private ScrollViewer _scrollViewer;

        public PlacesListView()
        {
            InitializeComponent();

            KeyPressTimer = new DispatcherTimer();
            // Each key press stops and restarts the timer, so a search runs only after 500 ms with
            // no further keys.
            KeyPressTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            KeyPressTimer.Tick += new EventHandler(timer_Tick);
			
			Loaded += PlacesListView_Loaded;
			Unloaded+= PlacesListView_Unloaded;
			// The Windows Forms host is disposed when the dispatcher shuts down, not on unload,
			// because the view may be loaded again and shows the hosted PictureBox then.
			Dispatcher.ShutdownStarted += (s, e) => _winFormHost.Dispose();

        }

		private void PlacesListView_Loaded(object sender, RoutedEventArgs e)
		{


            // The progress image of the hosted PictureBox is set on every load, not only the
            // first.
            this.placesPictureBoxProgress.Image = FTM.UI.Places.PlacesListViewResources.timer;
		}

		private void PlacesListView_Unloaded(object sender, RoutedEventArgs e)
		{
			// This removes the handler that treeView_Loaded added through the same property
			// descriptor, so a later load does not leave two handlers attached.
			if (_scrollViewer != null)
			{
				DependencyPropertyDescriptor.FromProperty(ScrollViewer.ComputedVerticalScrollBarVisibilityProperty, typeof(ScrollViewer))
					.RemoveValueChanged(_scrollViewer, VerticalScrollBarIsChanged);
			}
		}

		private void timer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped so that one pause in typing leads to only one search.
            KeyPressTimer.Stop();

            (this.DataContext as PlacesViewModel).SearchNext.Execute(null);


        }

        

        private void TreeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            //Right click selects item.
            if (sender is TreeViewItem)
            {
                (sender as TreeViewItem).Focus();
                // Marking the event handled stops it from routing on once the item under the
                // pointer has focus.
                e.Handled = true;
            }
            else if (sender is TreeView)
            {
                TreeView tree = (TreeView)sender;
                // Starting from the element hit under the pointer, the loop climbs through logical
                // or templated parents until it reaches a TreeViewItem, the TreeView itself, a
                // non-FrameworkElement, or null.
                IInputElement element = tree.InputHitTest(e.GetPosition(tree));
                while (!(element is TreeView) && element != null)
                {
                    // Only FrameworkElement exposes Parent and TemplatedParent, so the climb stops
                    // at any other element.
                    if (element is TreeViewItem || !(element is FrameworkElement))
                        break;

                    FrameworkElement fe = (FrameworkElement)element;
                    element = (IInputElement)(fe.Parent ?? fe.TemplatedParent);
                }

                // A right click on empty tree space ends at the TreeView or at null, and then
                // nothing is focused and the event goes on.
                if (element is TreeViewItem)
                {
                    element.Focus();
                    e.Handled = true;
                }
            }


        }


        public TreeView TreeView
        {
            get
            {
                return this.treeView;
            }

        }


        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Return)
            {
                (this.DataContext as PlacesViewModel).SearchNext.Execute(null);

            }
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            KeyPressTimer.Stop();
            // Arrow keys hand navigation to the tree. The timer stays stopped, so clearing the
            // text does not start a search.
            if ((e.Key == Key.Down) || (e.Key == Key.Up))
            {
                (sender as TextBox).Text = string.Empty;

                this.TreeView.Focus();


                return;
            }
            // Return is left out because TextBox_KeyDown already runs the search at once.
            if (e.Key != Key.Return)
                KeyPressTimer.Start();

        }

        private void treeView_Loaded(object sender, RoutedEventArgs e)
        {
            // The ScrollViewer is found by a depth-first search of the tree's visual children, so
            // this needs the tree's template to have been applied.
            _scrollViewer = FindVisualChild<ScrollViewer>(sender as Visual);
            if (_scrollViewer != null)
            {
                DependencyPropertyDescriptor.FromProperty(ScrollViewer.ComputedVerticalScrollBarVisibilityProperty, typeof(ScrollViewer))
                    .AddValueChanged(_scrollViewer, VerticalScrollBarIsChanged);
            }

            ColorColumn.Width = new GridLength(DefaultColorColumnWidth);
        }
        void VerticalScrollBarIsChanged(object sender, EventArgs e)
        {
            ChangeColumnMargin();
        }
        private void ChangeColumnMargin()
        {
            var margin = new Thickness(0);

            // With the bar visible and a bar width of 17, the margin becomes (0,0,17,0). With the
            // bar hidden, it goes back to zero on all sides.
            if (_scrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
            {

                margin.Right += SystemParameters.VerticalScrollBarWidth;

                (this.DataContext as PlacesViewModel).ColumnScrollBarWidthMargin = margin;
            }
            else
                (this.DataContext as PlacesViewModel).ColumnScrollBarWidthMargin = margin;

        }

        /// <summary>
        /// The search is depth-first and pre-order over the children of visual. The visual itself
        /// is never tested. It returns the first match, or null if there is none.
        /// </summary>
        private static T FindVisualChild<T>(Visual visual) where T : Visual
        {

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(visual); i++)
            {
                Visual child = (Visual)VisualTreeHelper.GetChild(visual, i);
                if (child != null)
                {
                    T correctlyTyped = child as T;

                    if (correctlyTyped != null)
                    {
                        return correctlyTyped;
                    }

                    T descendent = FindVisualChild<T>(child);
                    if (descendent != null)
                    {
                        return descendent;
                    }
                }

            }
            return null;

        }





    }
}
