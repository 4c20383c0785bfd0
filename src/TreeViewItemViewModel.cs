/*
 * Base view model for a tree node that loads its children on demand. A lazily loaded node holds
 * one shared placeholder child until it is expanded. Expanding replaces the placeholder with
 * children from an overridable loader, and collapsing throws them away and puts the placeholder
 * back, so they load again next time. Expanding any node also expands all of its ancestors. There
 * is a synchronous path and a cancellable async path for expanding, and bulk operations walk the
 * node and its loaded descendants. Two nested commands expose expanding and collapsing a branch to
 * the UI.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using TaldaTor.Shared;
using FTM.Shared.ViewModels;
using FTM.Shared;
using System.Windows.Input;

namespace FTM.UI.Places
{
    public class TreeViewItemViewModel : ViewModelBase
    {
        #region Data

        /// <summary>
        /// One instance serves every node and is recognised by reference. It is built with the
        /// parameterless constructor, so its own Children is null.
        /// </summary>
        protected static readonly TreeViewItemViewModel DummyChild = new TreeViewItemViewModel();

        readonly ObservableCollection<TreeViewItemViewModel> _children;
        readonly TreeViewItemViewModel _parent;

        bool _isExpanded;
        bool _isSelected;

        private ICommand _expandAllCommand;
        private ICommand _collapseAllCommand;

        #endregion // Data

        #region Constructors

        protected TreeViewItemViewModel(TreeViewItemViewModel parent, bool lazyLoadChildren)
        {
          
            this._parent = parent;

            _children = new ObservableCollection<TreeViewItemViewModel>();


            if (lazyLoadChildren)
            {
                // The placeholder lets the tree show an expander before any real children exist.
                _children.Add(DummyChild);
            }

            _expandAllCommand = new ExpandAllCommand(this);
            _collapseAllCommand = new CollapseAllCommand(this);


        }

        // This is used to create the DummyChild instance.
        TreeViewItemViewModel()
        {
        }

        #endregion // Constructors

        #region Presentation Members

        #region Children

        /// <summary>
        /// Returns the logical child items of this object.
        /// </summary>
        public ObservableCollection<TreeViewItemViewModel> Children
        {
            get { return _children; }
        }

        #endregion // Children

        #region HasDummyChild

        /// <summary>
        /// Returns true if this object's Children have not yet been populated.
        /// </summary>
        internal bool HasDummyChild
        {
            // True only when the sole child is the shared placeholder instance itself.
            get { return this.Children.Count == 1 && this.Children[0] == DummyChild; }
        }

        #endregion // HasDummyChild

        #region HasChildren
        /// <summary>
        /// Returns true if this object can have children.
        /// </summary>
        internal virtual bool HasChildren
        {
            get { return true; }
        }


        #endregion

        #region IsExpanded

        /// <summary>
        /// Gets/sets whether the TreeViewItem 
        /// associated with this object is expanded.
        /// </summary>
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (value != _isExpanded)
                {
                    _isExpanded = value;
                    RaisePropertyChanged("IsExpanded");

                }

                // Expand all the way up to the root.
                if (_isExpanded && _parent != null)
                    _parent.IsExpanded = true;
                
                // Lazy load the child items, if necessary.
                if (this.IsExpanded && HasDummyChild)
                {
                    // LoadChildren removes the placeholder first, then calls InnerLoadChildren to
                    // fill the collection.
                    LoadChildren();
                }
                else if(!this.IsExpanded && this.Children.Count > 0)
                {
                    // Collapsing drops the loaded children and puts the placeholder back, even on
                    // nodes that were not created as lazy. A node with no children stays empty.
                    Children.Clear();
                    Children.Add(DummyChild);
                }
            }
        }

        /// <summary>
        /// Ancestors are expanded first, from the root down, through awaited recursion. _isExpanded
        /// changes and PropertyChanged is raised only after loading has finished, and neither
        /// happens if the work is cancelled.
        /// </summary>
        public async Task SetExpandedAsync(bool isExpanded, System.Threading.CancellationToken ct)
        {
           
            if (isExpanded)
            {
                if (_parent != null)
                    await _parent.SetExpandedAsync(true, ct);
               
                if (ct.IsCancellationRequested)
                    return ;


                // Lazy load the child items, if necessary.
                if (HasDummyChild)
                {
                    await LoadChildrenAsync(ct);
                }
                if (ct.IsCancellationRequested)
                    return;

            }
            else
            {
                // Unlike the setter, collapsing here puts the placeholder back only when
                // HasChildren is true, so subclasses can mark leaves that stay empty.
                Children.Clear();

                if (HasChildren)
                {
                    Children.Add(DummyChild);
                }
                
            }

            _isExpanded = isExpanded;
            RaisePropertyChanged("IsExpanded");
        }

        #endregion // IsExpanded

        #region IsSelected

        /// <summary>
        /// Gets/sets whether this TreeViewItemViewModel 
        /// is currently selected in the tree.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (value != _isSelected)
                {
                    _isSelected = value;
                    RaisePropertyChanged("IsSelected");
                }
            }
        }

        #endregion 

        #region ExpandAll

        public void ExpandAll()
        {

            // The enumeration is lazy, so each item is expanded and its children loaded before the
            // walk reads them. This expands the whole subtree to every depth.
            ApplyActionToAllItems(item => { item.IsExpanded = true; });
        }

        public async Task ExpandAllAsync(System.Threading.CancellationToken ct)
        {
             // Loaded children are reached in the same way. A cancellation stops the walk after
             // the current item has finished.
             await ApplyActionToAllItemsAsync((i,c) => i.SetExpandedAsync(true, c), ct);
        }
        #endregion

        #region  CollapseAll

        public void CollapseAll()
        {

            // The root is yielded and collapsed first, which swaps its children for the
            // placeholder, so the walk stops at the root and its descendants are dropped rather
            // than collapsed one by one.
            ApplyActionToAllItems(item => { item.IsExpanded = false; });
        }




        #endregion

        #region Private Helpers

        async Task ApplyActionToAllItemsAsync(Func<TreeViewItemViewModel, System.Threading.CancellationToken, Task> itemActionAsync, System.Threading.CancellationToken ct)
        {
                    
            foreach (TreeViewItemViewModel item in EnumerateAllItems(this))
            {
                await itemActionAsync(item, ct);
                    // Cancellation is checked only after each awaited action, so the action that
                    // is already running always completes.
                    if (ct.IsCancellationRequested)
                        break;
            }

        }

        void ApplyActionToAllItems(Action<TreeViewItemViewModel> itemAction)
        {
           
            foreach (TreeViewItemViewModel item in EnumerateAllItems(this))
            {
                itemAction(item);
            }
            
        }

        static IEnumerable<TreeViewItemViewModel> EnumerateAllItems(TreeViewItemViewModel rootItem)
        {
            yield return rootItem;

            // The walk never goes into unloaded placeholder children, so DummyChild is never
            // yielded.
            if (rootItem.HasDummyChild)
                yield break;

            foreach (TreeViewItemViewModel child in rootItem.Children)
                foreach (TreeViewItemViewModel descendant in EnumerateAllItems(child))
                    yield return descendant;
            
        }

        #endregion // Private Helpers

        #region LoadChildren

        /// <summary>
        /// Invoked when the child items need to be loaded on demand.
        /// Subclasses can override this to populate the Children collection.
        /// </summary>
        internal virtual void LoadChildren()
        {
            if (this.HasDummyChild)
            {
                // Removing the placeholder first means InnerLoadChildren adds to an empty
                // collection.
                this.Children.Remove(DummyChild);
                InnerLoadChildren();
            }
        }
        public async Task LoadChildrenAsync(System.Threading.CancellationToken ct)
        {
            
            if (!this.HasDummyChild)
                return;

            var loadedChildren = await InnerLoadChildrenAsync(ct);
            // On cancellation or a null result the placeholder stays, so the node can still be
            // loaded later.
            if (ct.IsCancellationRequested || loadedChildren == null)
                return;

            // This is checked again after the await because the placeholder may already have been
            // replaced by another load in the meantime. If it has, these results are discarded
            // instead of being added as duplicates.
            if (this.HasDummyChild)
           
            {
                Children.Clear();
                this.Children.AddRange(loadedChildren);
            }
        }

        protected virtual Task<IEnumerable<PlaceViewModel>> InnerLoadChildrenAsync(System.Threading.CancellationToken ct)
        {
          // The default returns an empty list, so loading a base node leaves it with no children
          // at all.
          return  Task.FromResult<IEnumerable<PlaceViewModel>>(new List<PlaceViewModel>());
        }

        protected virtual void InnerLoadChildren()
        {

           

        }

        #endregion // LoadChildren

        #region Parent

        public TreeViewItemViewModel Parent
        {
            get { return _parent; }
        }

        #endregion // Parent

        #region Branch Commands

        public ICommand ExpandBranch
        {
            get { return _expandAllCommand; }
        }

        public ICommand CollapseBranch
        {
            get { return _collapseAllCommand; }
        }

        #endregion // Branch Commands

        #endregion // Presentation Members

        #region ExpandAllCommand

        private class ExpandAllCommand : ICommand
        {
            private TreeViewItemViewModel _vm;

            public ExpandAllCommand(TreeViewItemViewModel vm)
            {
                _vm = vm;
            }

            public event EventHandler CanExecuteChanged
            {
                add
                {
                    // Handlers are passed to CommandManager.RequerySuggested, so WPF re-evaluates
                    // CanExecute after its own input events instead of on changes from this class.
                    CommandManager.RequerySuggested += value;
                }

                remove
                {
                    CommandManager.RequerySuggested -= value;
                }
            }

            public virtual bool CanExecute(object parameter)
            {
                // The placeholder counts as a child, so a node that has not been expanded yet can
                // still be expanded.
                return _vm.Children != null && _vm.Children.Count > 0;
                

            }

            public void Execute(object parameter)
            {
                _vm.ExpandAll();
            }
        }
        #endregion

        #region CollapseAllCommand

        private class CollapseAllCommand : ICommand
        {
            protected TreeViewItemViewModel _vm;


            public CollapseAllCommand(TreeViewItemViewModel vm)
            {
                _vm = vm;
            }

            public event EventHandler CanExecuteChanged
            {
                add
                {
                    CommandManager.RequerySuggested += value;
                }

                remove
                {
                    CommandManager.RequerySuggested -= value;
                }
            }

            public virtual bool CanExecute(object parameter)
            {
                // This reads the field directly and allows collapsing only while the node is
                // expanded and holds at least one child.
                return _vm._isExpanded && _vm.Children != null && _vm.Children.Count > 0;


            }

            public void Execute(object parameter)
            {
                _vm.CollapseAll();
            }
        }
        #endregion
    }
}
