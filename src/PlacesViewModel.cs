/*
 * Backs a WPF tree that lists either places, or people grouped under places, and keeps its
 * selection in step with the rest of the application through the event broker. Loading runs on
 * background tasks that build node view models. Continuations on the UI thread then install the
 * result in Items and find the previously selected node again in the new tree. One
 * CancellationTokenSource field is shared by place loading, expand-all and the selection walks, so
 * starting one cancels the one before, and WorkItem deactivation cancels whatever is running. The
 * WorkItem setter must run before the place commands exist, and data-change events reload at once
 * only while the WorkItem is active, otherwise on its next activation. Text search walks the tree
 * lazily in either direction through a two-way cursor that is rebuilt whenever it runs off the
 * end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using FTM.Data;
using FTM.Data.DB;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Shared.Helpers;
using FTM.Shared.ViewModels;
using FTM.UI.Common;
using FTM.UI.Places.Commands;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using MyFamily.Shared;
using MyFamily.Shared.Interfaces;
using Settings = FTM.Shared.Settings;
using WpfControls = System.Windows.Controls;
using WpfTreeView = System.Windows.Controls.TreeView;

namespace FTM.UI.Places {
    /// <summary>
    /// PlacesViewModel is responsible to View related actions for View Places.
    /// </summary>
    public partial class PlacesViewModel : ViewModelBase, IBuilderAware {
        #region Enums
        /// <summary>
        /// Which list the tree shows; its implicit values (Places = 0, People = 1) are what
        /// SelectedListByOption exchanges with the view as an int.
        /// </summary>
        private enum ListByOption {
            Places,
            People
        }
        #endregion

        #region Fields
        private PlaceManager _placeManager;
        private PersonManager _personManager;
        /// <summary>
        /// Collection exposed through Items; it refers to the cached list of the current mode, or
        /// is null while a list is being loaded or expanded.
        /// </summary>
        private ObservableCollection<TreeViewItemViewModel> _items;
        private string _searchText = string.Empty;
        /// <summary>
        /// Root nodes of the places tree, cached between mode switches; null means not loaded or
        /// invalidated, so the next switch to Places or the next activation loads it again.
        /// </summary>
        private ObservableCollection<TreeViewItemViewModel> _places;
        /// <summary>
        /// Root nodes of the people tree, cached and invalidated the same way as _places.
        /// </summary>
        private ObservableCollection<TreeViewItemViewModel> _people;
        private PlaceCommand _resolveAllCommand;
        private PlaceCommand _resolveCommand;
        private PlaceCommand _deleteCommand;
        /// <summary>
        /// Wraps _deleteCommand so that a delete run through DeletePlace also raises Count, keeping
        /// the count label current.
        /// </summary>
        private RelayCommand<object> _deleteCommandWithCountNotification;
        private PlaceCommand _changeCommand;
        private PlaceCommand _ignoreCommand;
        private PlaceCommand _replaceCommand;
        private PlaceCommand _moveToDescriptionCommand;
        private PlaceCommand _resetCommand;
        private ICommand _searchPrevCommand;
        private ICommand _searchNextCommand;
        private PersonCommand _editPersonCommand;
        private ICommand _expandAllCommand;
        private ICommand _collapseAllCommand;
        private WorkItem _workItem;
        /// <summary>
        /// Search cursor over the current matches; it is set back to null when the search text
        /// changes or when a node is selected outside a search, so the next search starts from a
        /// freshly built sequence.
        /// </summary>
        private ITwoWayEnumerator<TreeViewItemViewModel> _matchingEnumerator;
        private ListByOption _listByOption;
        /// <summary>
        /// Selection remembered for each list, so switching between Places and People restores the
        /// node last selected in that list.
        /// </summary>
        private TreeViewItemViewModel _selectedPlaceNode;
        private TreeViewItemViewModel _selectedPersonNode;
        /// <summary>
        /// True between the WorkItem's Activated and Deactivated events; InitializeRequired reloads
        /// at once only while this is set.
        /// </summary>
        private bool _isActive;
        /// <summary>
        /// Set when a data-change event arrives while inactive; the next activation clears it and
        /// runs Initialize.
        /// </summary>
        private bool _isNeedInitialize;
        private bool _progressLoaded;
        /// <summary>
        /// Starts as the inverse of the UsePlaceHierarchy setting, and IsFlatList writes the
        /// inverse back.
        /// </summary>
        private bool _isFlatList = !Settings.Default.UsePlaceHierarchy;
        private bool _isEnabledListByOption = true;
        /// <summary>
        /// Starting a place load or an expand-all cancels the previous source and replaces it, and
        /// the selection walks check it between items so stale work stops early.
        /// </summary>
        private CancellationTokenSource _cancellationToken;
        private bool _showColorCoding;
        private Thickness _columnScrollBarWidthMargin = new Thickness(0);
        #endregion

        #region Constructing
        /// <summary>
        /// The managers come from the injected data service. The search and expand/collapse
        /// commands are made here because they need only this view model, while the commands tied
        /// to a WorkItem wait for the WorkItem setter. Warnings are shown only when both the
        /// warning setting and the place authority setting are on.
        /// </summary>
        public PlacesViewModel([ServiceDependency] IDataService dataService) {
            _placeManager = dataService.Places;
            _personManager = dataService.People;
            _items = new ObservableCollection<TreeViewItemViewModel>();
            _searchPrevCommand = new SearchPrevCommand(this);
            _searchNextCommand = new SearchNextCommand(this);
            _expandAllCommand = new ExpandAllCommand(this);
            _collapseAllCommand = new CollapseAllCommand(this);
            ShowWarnings = Settings.Default.DisplayUnrecognizedPlaceNameWarning &&
                           Settings.Default.UsePlaceAuthority;
        }
        #endregion

        /// <summary>
        /// Gets or sets tree view element.
        /// </summary>
        public WpfTreeView TreeView {
            // Set from outside; SelectItem and PerformSearch use it to reach the dispatcher and to
            // bring a found node into view, so it must be assigned before a match can be shown.
            get; set;
        }

        /// <summary>
        /// Gets or sets parent WorkItem.
        /// </summary>
        [Dependency]
        public WorkItem WorkItem {
            get { return _workItem; }
            // Injected through the Dependency attribute. Every command in the Actions region
            // except search, expand and collapse is created here against this WorkItem, so those
            // properties return null until this setter has run. It also hooks activation, so
            // loading follows the WorkItem's lifetime.
            set {
                _workItem = value;
                // create commands with owner WorkItem
                _resolveAllCommand = new PlaceCommand(_workItem, "LaunchPlaceAuthority");
                _resolveCommand = new PlaceCommand(_workItem, "ResolvePlaceName");
                _deleteCommand = new PlaceCommand(_workItem, "DeletePlace");
                // Forwards CanExecuteChanged to the wrapper so controls bound to DeletePlace
                // re-query whenever the inner command does.
                _deleteCommand.CanExecuteChanged += _deleteCommand_CanExecuteChanged;
                // Runs the inner delete only when it can execute, then raises Count, because the
                // count is read from the place manager and the view would otherwise keep showing
                // the old number.
                _deleteCommandWithCountNotification = new RelayCommand<object>(p => {
                    if (_deleteCommand.CanExecute(p)) {
                        _deleteCommand.Execute(p);
                        RaisePropertyChanged(nameof(Count));
                    }
                }, p => _deleteCommand.CanExecute(p));
                _changeCommand = new PlaceCommand(_workItem, "ChangePlaceName");
                _ignoreCommand = new PlaceCommand(_workItem, "IgnorePlaceWarning");
                _replaceCommand = new PlaceCommand(_workItem, "MergePlaces");
                _resetCommand = new PlaceCommand(_workItem, "ResetPlaceName");
                _moveToDescriptionCommand = new PlaceCommand(_workItem, "MoveToDescription");
                _editPersonCommand = new PersonCommand(_workItem, "EditPerson");
                WorkItem.Deactivated += _workItem_Deactivated;
                WorkItem.Activated += _workItem_Activated;
            }
        }

        private void _deleteCommand_CanExecuteChanged(object sender, EventArgs e) {
            _deleteCommandWithCountNotification.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Marks the view active and runs any reload deferred while it was inactive. It then either
        /// honours a place handed over through the root WorkItem's state, or makes sure the current
        /// list is loaded and its selection shown.
        /// </summary>
        private void _workItem_Activated(object sender, EventArgs e) {
            _isActive = true;
            if (_isNeedInitialize) {
                _isNeedInitialize = false;
                Initialize();
            }

            // A place left under SelectedPlaceByOpen in the root WorkItem's state is consumed
            // once: the view switches to Places, selects the place through HandlePlaceNameChanged,
            // and clears the key so the next activation does not repeat it.
            var placeFromPeopleIndex = WorkItem.RootWorkItem.State["SelectedPlaceByOpen"] as IPlace;
            if (placeFromPeopleIndex != null) {
                SelectedListByOption = (int)ListByOption.Places;
                // Because _isActive is already true, the InitializeRequired call inside
                // HandlePlaceNameChanged reloads at once. Its LoadPlacesAsync cancels any load the
                // mode switch above started, and the selection is restored from the SelectedItem
                // set there.
                HandlePlaceNameChanged(this, new EventArgs<IPlace>(placeFromPeopleIndex));
                WorkItem.RootWorkItem.State["SelectedPlaceByOpen"] = null;
                ShowColorCoding = false;
                return;
            }

            // Without a cached list the mode is loaded now; with one, the selected node is looked
            // up again through its parent chain so it is expanded into view and selected.
            if (_listByOption == ListByOption.Places) {
                if (_places == null) {
                    InitializePlaces();
                }
                else if (SelectedItem != null) {
                    SelectItem(BuildPath(SelectedItem));
                }
                // hide highlighting, not supported in Places
                ShowColorCoding = false;
            }
            else {
                if (_people == null) {
                    InitializePeople();
                }
                else if (SelectedItem != null) {
                    SelectItem(BuildPath(SelectedItem));
                }
                // People mode is the only one where color coding may show, depending on the
                // setting and the active filter.
                InitShowColorCoding();
            }
        }

        /// <summary>
        /// Reloads only the current list and discards the other one's cache, so the other list is
        /// rebuilt when the user switches to it. The selection is captured first because loading
        /// replaces Items.
        /// </summary>
        private void Initialize() {
            InitShowColorCoding();
            Task task = null;
            var actualSelectedItem = SelectedItem;
            if (_listByOption == ListByOption.Places) {
                task = LoadPlacesAsync();
                _people = null;
            }
            else {
                task = LoadPeopleAsync();
                _places = null;
            }
            // select last selected item
            task.ContinueWith(t => {
                // Runs on the UI thread only when the load ran to completion. The token passed
                // with it is read after the load call, so it is the source current once that load
                // started, and a later load or deactivation skips this reselection.
                if (actualSelectedItem != null) {
                    var path = BuildPath(actualSelectedItem);
                    SelectItem(path);
                    // Count is raised since the reloaded data may hold a different number of
                    // entries.
                    RaisePropertyChanged("Count");
                }
            }, _cancellationToken.Token, TaskContinuationOptions.OnlyOnRanToCompletion,
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Color coding is on only when the PeopleIndexColorCoding setting is set, a data service
        /// is registered, its dynamic filter has a color group, and the People list is shown; in
        /// Places mode it is always false.
        /// </summary>
        private void InitShowColorCoding() {
            var dataService = _workItem.Services.Get<IDataService>();
            ShowColorCoding = FTM.UI.Common.Properties.Settings.Default.PeopleIndexColorCoding && dataService != null && dataService.DynamicFilter.IsAnyColorGroup() && _listByOption == ListByOption.People;
        }

        /// <summary>
        /// Builds the chain from the root down to vm by following Parent links; for node C under B
        /// under A the list is A, B, C. A null vm gives an empty list.
        /// </summary>
        private LinkedList<TreeViewItemViewModel> BuildPath(TreeViewItemViewModel vm) {
            LinkedList<TreeViewItemViewModel> path = new LinkedList<TreeViewItemViewModel>();
            while (vm != null) {
                path.AddFirst(new LinkedListNode<TreeViewItemViewModel>(vm));
                vm = vm.Parent;
            }
            return path;
        }

        /// <summary>
        /// Builds the root-first chain of places from the place manager's parents. In a flat list
        /// every place is a top-level node, so the chain holds only the place itself.
        /// </summary>
        private LinkedList<IPlace> BuildPath(IPlace place) {
            LinkedList<IPlace> path = new LinkedList<IPlace>();
            while (place != null) {
                path.AddFirst(new LinkedListNode<IPlace>(place));
                place = IsFlatList ? null : _placeManager.GetParent(place);
            }
            return path;
        }

        /// <summary>
        /// Depth-first search of items and their descendants for the node in node.Value, loading
        /// lazy children along the way. SelectItem passes the path's last node, whose Next is null,
        /// so the first match is returned at once and only the target node matters, not its
        /// ancestors. Returns null when nothing matches or the shared token is cancelled.
        /// </summary>
        private TreeViewItemViewModel FindItem(LinkedListNode<TreeViewItemViewModel> node, IList<TreeViewItemViewModel> items) {
            TreeViewItemViewModel match = null;
            while (node != null) {
                if (_cancellationToken != null && _cancellationToken.IsCancellationRequested) {
                    return null;
                }
                foreach (TreeViewItemViewModel item in items) {
                    if (_cancellationToken != null && _cancellationToken.IsCancellationRequested) {
                        return null;
                    }
                    // When the target is a person, person nodes are compared by ID only; when it
                    // is not, a person node's children are loaded and searched instead.
                    if (item is PersonPlaceViewModel) {
                        if (node.Value is PersonPlaceViewModel) {
                            PersonPlaceViewModel pitem = (PersonPlaceViewModel)item;
                            PersonPlaceViewModel ppnode = (PersonPlaceViewModel)node.Value;
                            if (pitem.ID == ppnode.ID) {
                                match = pitem;
                                break;
                            }
                        }
                        else {
                            item.LoadChildren();
                            match = FindItem(node, item.Children);
                        }
                    }
                    else if (item is PlaceViewModel) {
                        // A place node is compared with CheckPlacesEquality; a non-matching place
                        // is searched further only if it reports children, which are loaded first.
                        PlaceViewModel pitem = (PlaceViewModel)item;
                        PlaceViewModel pnode = (PlaceViewModel)node.Value;
                        if (CheckPlacesEquality(pitem.Place, pnode.Place)) {
                            match = pitem;
                        }
                        else if (pitem.HasChildren) {
                            pitem.LoadChildren();
                            match = FindItem(node, pitem.Children);
                        }
                    }
                    // Returning here keeps a later sibling from overwriting the match.
                    if (match != null && node.Next == null) {
                        return match;
                    }
                }
                node = node.Next;
            }
            return match;
        }

        /// <summary>
        /// Finds the last node of path anywhere in the current list's tree and, on the tree view's
        /// dispatcher, scrolls it into view, expands it and selects it. For an empty path,
        /// path.Last is null, FindItem returns null, and the selection is cleared.
        /// </summary>
        private void SelectItem(LinkedList<TreeViewItemViewModel> path) {
            var node = path.Last;
            var items = _listByOption == ListByOption.Places ? _places : _people;
            var match = FindItem(node, items);
            // A walk cancelled by newer work leaves the selection as it is rather than clearing
            // it.
            if (_cancellationToken != null && _cancellationToken.IsCancellationRequested) {
                return;
            }
            if (match != null) {
                TreeView.Dispatcher.Invoke(() => {
                    TreeViewitemFinder.BringTreeViewItemIntoView(TreeView, this, match);
                    match.IsExpanded = true;
                    match.IsSelected = true;
                });
            }
            else {
                // With no match, the handler for the current list clears SelectedItem, drops the
                // search cursor outside a search and publishes a null place or person.
                switch (_listByOption) { 
                case ListByOption.Places:
                    OnPlaceSelected(null);
                    break;
                default :
                    OnPersonSelected(null);
                    break;
                }
            }
        }

        /// <summary>
        /// Two places are equal when their valid IDs are equal, or when their IDs are equal and
        /// their codes are equal too. Because &amp;&amp; binds before ||, places with an invalid
        /// but equal ID and the same code match, while equal invalid IDs with different codes do
        /// not.
        /// </summary>
        private bool CheckPlacesEquality(IPlace p1, IPlace p2) {
            if (p1.ID.IsValid && p1.ID == p2.ID || p1.ID == p2.ID && p1.Code == p2.Code) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Selects a place chosen elsewhere by walking the places tree level by level from the
        /// root, expanding each matched node, and finally selecting the deepest match. It acts only
        /// in Places mode; a null place gives an empty path and nothing is selected.
        /// </summary>
        private void SelectItem(LinkedList<IPlace> path) {
            switch (_listByOption) {
            case ListByOption.Places:
                var node = path.First;
                IList<TreeViewItemViewModel> items = _places;
                PlaceViewModel match = null;
                // match is not reset between levels. When a level has no match, the previous node
                // stays matched and the next place in the path is looked for among the same
                // children. Only a miss at the root level leaves match null and stops the walk.
                while (node != null && items != null) {
                    if (_cancellationToken != null && _cancellationToken.IsCancellationRequested) {
                        return;
                    }
                    foreach (TreeViewItemViewModel item in items) {
                        if (_cancellationToken != null && _cancellationToken.IsCancellationRequested) {
                            return;
                        }
                        var place = (PlaceViewModel)item;
                        var p = node.Value;
                        if (CheckPlacesEquality(place.Place, p)) {
                            match = place;
                            break;
                        }
                    }
                    if (match == null) {
                        break;
                    }
                    match.IsExpanded = true;
                    items = match.Children;
                    node = node.Next;
                }
                if (_cancellationToken != null && _cancellationToken.IsCancellationRequested) {
                    return;
                }
                if (match != null) {
                    TreeViewitemFinder.BringTreeViewItemIntoView(TreeView, this, match);
                    match.IsSelected = true;
                }
                break;
            }
        }

        /// <summary>
        /// Loads Place nodes in background thread.
        /// </summary>
        /// <returns>Task beeing executed.</returns>
        private Task LoadPlacesAsync() {
            // Cancels whatever the shared source was driving and replaces it before the new work
            // captures it, so an older load's continuation that has not yet run is skipped and its
            // loops see the cancellation.
            _cancellationToken?.Cancel();
            _cancellationToken = new CancellationTokenSource();
            // ProgressLoaded also disables the list-by choice until the continuation clears it.
            ProgressLoaded = true;
            // A flat list creates one top-level node for every place record in the database, read
            // through the non-main accessor and then fetched from the manager by ID. A hierarchy
            // creates nodes only for root places. Either branch returns null when cancelled part
            // way.
            Task<List<PlaceViewModel>> resultTask = IsFlatList ?
                Task.Factory.StartNew(() => {
                    if (_cancellationToken != null && _cancellationToken.IsCancellationRequested) {
                        return null;
                    }
                    var places = new List<PlaceViewModel>();
                    foreach (var placeDB in ((IFtmPlaceManager)_placeManager).DbManager.EnumerateAllObjectsUsingNonMainDbAccessor()) {
                        var place = PlaceViewModel.CreateInstance(null, this, _placeManager.Get(placeDB.ID), _placeManager);
                        places.Add(place);
                        if (_cancellationToken != null && _cancellationToken.IsCancellationRequested) {
                            return null;
                        }
                    }
                    return places;
                }, _cancellationToken.Token).IgnoreExceptions() :
                Task.Factory.StartNew(() => {
                    List<PlaceViewModel> places = new List<PlaceViewModel>();
                    foreach (var rootPlace in _placeManager.EnumerateRootPlaces()) {
                        places.Add(PlaceViewModel.CreateInstance(null, this, rootPlace, _placeManager));
                        if (_cancellationToken != null && _cancellationToken.IsCancellationRequested)
                            return null;
                    }
                    return places;
                }).IgnoreExceptions();
            // Runs on the UI thread. A result is sorted by name and wrapped in a collection that
            // keeps that order for later inserts; a null result from a cancelled load leaves
            // _places null. A faulted load empties the view and rethrows the inner exception. If
            // the token is cancelled before this runs, it is skipped, and whatever cancelled it
            // clears ProgressLoaded.
            return resultTask.ContinueWith(loadTask => {
                if (!loadTask.IsFaulted) {
                    _places = loadTask.Result != null ? new SortedObservableCollection<TreeViewItemViewModel>((x, y) => string.Compare((x as PlaceViewModel).Name, (y as PlaceViewModel).Name), loadTask.Result.OrderBy(x => x.Name)) : null;
                    Items = _places;
                    ProgressLoaded = false;
                }
                else {
                    Items = null;
                    ProgressLoaded = false;
                    throw loadTask.Exception.InnerException;
                }
            }, _cancellationToken.Token, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext()).IgnoreExceptions();
        }

        /// <summary>
        /// Initializes view items.
        /// </summary>
        private void InitializePlaces() {
            // Shows the places list. It clears Items, then either loads and restores the selection
            // once loading ends, or reuses the cached list at once. An exception thrown here
            // discards the cache so the next attempt reloads.
            Items = null;
            try {
                ShowColorCoding = false;
                if (_places == null) {
                    // The continuation's token is read after LoadPlacesAsync has replaced the
                    // shared source, so a later load or deactivation skips this restore.
                    LoadPlacesAsync().ContinueWith(task => {
                        Items = _places;
                        // A faulted or cancelled load leaves _places null so that the next
                        // activation loads it again.
                        if (task.IsFaulted || _cancellationToken.IsCancellationRequested) {
                            _places = null;
                            return;
                        }
                        // The people selection is remembered for the switch back and deselected.
                        // The remembered place node, or else the first root, becomes the selection
                        // and is then looked up in the freshly loaded tree, because the remembered
                        // object may belong to an older load.
                        _selectedPersonNode = SelectedItem; if (_selectedPersonNode != null) { _selectedPersonNode.IsSelected = false; }
                        SelectedItem = _selectedPlaceNode; SelectedItem = SelectedItem ?? Items.FirstOrDefault();
                        SelectItem(BuildPath(SelectedItem));
                        _selectedPlaceNode = SelectedItem;
                        RaisePropertyChanged(nameof(CountLabel));
                        RaisePropertyChanged("Count");
                    }, _cancellationToken.Token, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
                }
                else {
                    // With a cached list the restore runs synchronously; ProgressLoaded is cleared
                    // in finally so the list-by choice is enabled again even if the restore
                    // throws.
                    ProgressLoaded = true;
                    try {
                        Items = _places;
                        _selectedPersonNode = SelectedItem; if (_selectedPersonNode != null) { _selectedPersonNode.IsSelected = false; }
                        SelectedItem = _selectedPlaceNode;
                        // The lookup runs before the first-item fallback. With no remembered node,
                        // BuildPath(null) is empty, FindItem finds nothing, and the selection is
                        // cleared and published as null; the next line then picks the first root.
                        SelectItem(BuildPath(SelectedItem));
                        SelectedItem = SelectedItem ?? Items.FirstOrDefault();
                        _selectedPlaceNode = SelectedItem;
                    }
                    finally {
                        ProgressLoaded = false;
                    }
                    RaisePropertyChanged(nameof(CountLabel));
                    RaisePropertyChanged("Count");
                }
            }
            catch {
                _places = null;
            }
        }

        /// <summary>
        /// Gets or sets whether data is loaded.
        /// </summary>
        public bool ProgressLoaded {
            get { return _progressLoaded; }
            // Every set, even to the same value, enables or disables the list-by choice and raises
            // the change.
            set {
                _progressLoaded = value;
                IsEnabledListByOption = !_progressLoaded;
                RaisePropertyChanged(nameof(ProgressLoaded));
            }
        }

        /// <summary>
        /// Gets or sets whether List tabs are enabled.
        /// </summary>
        public bool IsEnabledListByOption {
            get { return _isEnabledListByOption; }
            set {
                _isEnabledListByOption = value;
                RaisePropertyChanged(nameof(IsEnabledListByOption));
            }
        }

        /// <summary>
        /// People counterpart of InitializePlaces: a missing list is loaded and the selection
        /// restored afterwards, a cached one is reused at once, and an exception thrown here
        /// discards the cache. The selection falls back from the remembered person node to the node
        /// of the globally selected person, then to the first item.
        /// </summary>
        private void InitializePeople() {
            try {
                Items = null;
                InitShowColorCoding();
                if (_people == null) {
                    LoadPeopleAsync().ContinueWith(task => {
                        if (task.IsFaulted || _cancellationToken.IsCancellationRequested) {
                            _people = null;
                            return;
                        }
                        _selectedPlaceNode = SelectedItem; if (_selectedPlaceNode != null) { _selectedPlaceNode.IsSelected = false; }
                        // The fallback chain runs before the lookup, so SelectItem searches for a
                        // real node whenever the list has items.
                        SelectedItem = _selectedPersonNode ?? GetNodeOfGloballySelectedPerson(); SelectedItem = SelectedItem ?? Items.FirstOrDefault();
                        SelectItem(BuildPath(SelectedItem));
                        _selectedPersonNode = SelectedItem;
                        RaisePropertyChanged(nameof(CountLabel));
                        RaisePropertyChanged("Count");
                    }, _cancellationToken.Token, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
                }
                else {
                    ProgressLoaded = true;
                    try {
                        Items = _people;
                        _selectedPlaceNode = SelectedItem; if (_selectedPlaceNode != null) { _selectedPlaceNode.IsSelected = false; }
                        SelectedItem = _selectedPersonNode ?? GetNodeOfGloballySelectedPerson(); SelectedItem = SelectedItem ?? Items.FirstOrDefault();
                        SelectItem(BuildPath(SelectedItem));
                    }
                    finally {
                        ProgressLoaded = false;
                    }
                    _selectedPersonNode = SelectedItem;
                    RaisePropertyChanged(nameof(CountLabel));
                    RaisePropertyChanged("Count");
                }
            }
            catch {
                _people = null;
            }
        }

        /// <summary>
        /// Cancels the running load, expansion or walk so it stops while the view is hidden. A
        /// failure from Cancel is swallowed so the rest of deactivation still runs, and
        /// ProgressLoaded is cleared because cancelled continuations may never run to clear it.
        /// </summary>
        private void _workItem_Deactivated(object sender, EventArgs e) {
            _isActive = false;
            try {
                _cancellationToken?.Cancel();
            }
            catch {
            }
            ProgressLoaded = false;
        }

        /// <summary>
        /// Gets or sets whether list by Places or Persons.
        /// </summary>
        public int SelectedListByOption {
            get { return (int)_listByOption; }
            // Setting the current value does nothing. A new value switches the list first and
            // raises the change afterwards, and any value other than the Places value 0 goes down
            // the People branch.
            set {
                if (value == (int)_listByOption) {
                    return;
                }
                _listByOption = (ListByOption)value;
                if (_listByOption == ListByOption.Places) {
                    InitializePlaces();
                }
                else {
                    InitializePeople();
                }
                RaisePropertyChanged(nameof(SelectedListByOption));
            }
        }

        /// <summary>
        /// Derived from the warning and place authority settings in the constructor, and again when
        /// folder settings change.
        /// </summary>
        internal bool ShowWarnings {
            get; set;
        }

        /// <summary>
        /// Gets count of entities.
        /// </summary>
        public int Count {
            // Reads the manager's total rather than counting tree nodes, so it is the same in flat
            // and hierarchy views. It raises no change itself; loads and deletes raise Count
            // explicitly.
            get {
                switch (_listByOption) { 
                    case ListByOption.Places:
                        return _placeManager.Count;
                    case ListByOption.People:
                        return _personManager.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// Gets entities list name.
        /// </summary>
        public string CountLabel {
            // Picks the resource label for the current list; empty for any other value.
            get {
                switch (_listByOption) {
                    case ListByOption.Places:
                        return PlacesListViewResources.PlacesLabel;
                    case ListByOption.People:
                        return PlacesListViewResources.PeopleLabel;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Flat/Hierarchy view flag.
        /// </summary>
        public bool IsFlatList {
            get { return _isFlatList; }
            // Persists the choice as its inverse in UsePlaceHierarchy and reloads even when the
            // value is unchanged. In Places mode the selected place is remembered before the
            // reload and reselected by its place chain afterwards; the chain is built after the
            // flag changed, so it follows the new layout. In People mode the list is reloaded
            // through Initialize.
            set {
                _isFlatList = value;

                Settings.Default.UsePlaceHierarchy = !_isFlatList;
                if (_listByOption == ListByOption.Places) {
                    var pl = SelectedItem != null ? ((PlaceViewModel)SelectedItem).Place : null;
                    _people = null;
                    LoadPlacesAsync().ContinueWith(t => {
                        if (pl != null) {
                            var path = BuildPath(pl);
                            SelectItem(path);
                        }
                    }, _cancellationToken.Token, TaskContinuationOptions.OnlyOnRanToCompletion,
                        TaskScheduler.FromCurrentSynchronizationContext());
                }
                else {
                    Initialize();
                }
                RaisePropertyChanged(nameof(IsFlatList));
            }
        }

        /// <summary>
        /// Gets the selected item of the list taking Parent into account.
        /// </summary>
        public TreeViewItemViewModel SelectedItem {
            // Private setter; changed by OnPlaceSelected, OnPersonSelected and the load and
            // mode-switch code of this class.
            get; private set;
        }

        /// <summary>
        /// Gets the collection of items in list.
        /// </summary>
        public ObservableCollection<TreeViewItemViewModel> Items {
            get { return _items; }
            // Items may be set to null while loading or expanding; the view gets a change notice
            // on every set.
            private set {
                _items = value;
                RaisePropertyChanged(nameof(Items));
            }
        }

        /// <summary>
        /// Raises a change only when the value differs, so repeated recalculation by
        /// InitShowColorCoding does not disturb the view.
        /// </summary>
        public bool ShowColorCoding {
            get { return _showColorCoding; }
            set {
                if (_showColorCoding == value) {
                    return;
                }
                _showColorCoding = value;
                RaisePropertyChanged(nameof(ShowColorCoding));
            }
        }

        /// <summary>
        /// Thickness is compared by value, so assigning an equal margin raises nothing.
        /// </summary>
        public Thickness ColumnScrollBarWidthMargin {
            get { return _columnScrollBarWidthMargin; }
            set {
                if (_columnScrollBarWidthMargin == value) {
                    return;
                }
                _columnScrollBarWidthMargin = value;
                RaisePropertyChanged(nameof(ColumnScrollBarWidthMargin));
            }
        }

        /// <summary>
        /// Called with the node that became selected, or with null when none did. The search cursor
        /// is dropped unless PerformSearch is driving the selection, so selecting another node by
        /// hand makes the next search start over. The place is then published globally.
        /// </summary>
        internal void OnPlaceSelected(PlaceViewModel item) {
            SelectedItem = item;
            if (!_searching) {
                _matchingEnumerator = null;
            }
            PlaceSelected.Raise(this, new EventArgs<IPlace>(item == null ? null : item.Place));
        }

        /// <summary>
        /// Person version of OnPlaceSelected; the person is published on the
        /// PlaceFilterPersonSelected topic.
        /// </summary>
        internal void OnPersonSelected(PersonPlaceViewModel item) {
            SelectedItem = item;
            if (!_searching) {
                _matchingEnumerator = null;
            }
            PersonSelected.Raise(this, new EventArgs<IPerson>(item == null ? null : item.Person));
        }

        /// <summary>
        /// Order in which PerformSearch steps through matches.
        /// </summary>
        private enum SearchDirection {
            Forward,
            Backward
        }

        /// <summary>
        /// Bound through SearchNext; each execution steps one match forward.
        /// </summary>
        private class SearchNextCommand : SearchCommand {
            public SearchNextCommand(PlacesViewModel vm) : base(vm) {
            }

            public override void Execute(object parameter) {
                _vm.PerformSearch(SearchDirection.Forward);
            }
        }

        /// <summary>
        /// Bound through SearchPrev; each execution steps one match backward.
        /// </summary>
        private class SearchPrevCommand : SearchCommand {
            public SearchPrevCommand(PlacesViewModel vm) : base(vm) {
            }

            public override void Execute(object parameter) {
                _vm.PerformSearch(SearchDirection.Backward);
            }
        }

        /// <summary>
        /// Expands every node of the tree, and can run only in the hierarchy view because a flat
        /// list has nothing to expand. Its CanExecuteChanged rides on
        /// CommandManager.RequerySuggested, so WPF re-queries it whenever it suggests a requery.
        /// </summary>
        private class ExpandAllCommand : ICommand {
            protected PlacesViewModel _vm;

            public ExpandAllCommand(PlacesViewModel vm) {
                _vm = vm;
            }

            /// <summary>
            /// This method determines whether the command can execute in its current state.
            /// </summary>
            /// <param name="parameter">
            /// Data used by the command.
            /// If the command does not require data to be passed, this object can be set to null.
            /// </param>
            /// <returns>
            /// True if this command can be executed; otherwise, false.
            /// </returns>
            public virtual bool CanExecute(object parameter) {
                return !_vm.IsFlatList;
            }

            /// <summary>
            /// Occurs when changes occur that affect whether
            /// or not the command should execute.
            /// </summary>
            public event EventHandler CanExecuteChanged {
                add {
                    CommandManager.RequerySuggested += value;
                }
                remove {
                    CommandManager.RequerySuggested -= value;
                }
            }

            /// <summary>
            /// Expands all items of the list.
            /// </summary>
            /// <param name="parameter">
            /// Data used by the command.
            /// If the command does not require data to be passed, this object can be set to null.
            /// </param>
            public void Execute(object parameter) {
                // Delegates to ExpandAllPlaces, which runs asynchronously with progress shown.
                _vm?.ExpandAllPlaces();
            }
        }

        /// <summary>
        /// Collapses the tree synchronously, root by root; like ExpandAllCommand it is unavailable
        /// in a flat list and re-queried through RequerySuggested.
        /// </summary>
        private class CollapseAllCommand : ICommand {
            protected PlacesViewModel _vm;
            public CollapseAllCommand(PlacesViewModel vm) {
                _vm = vm;
            }

            public virtual bool CanExecute(object parameter) {
                return !_vm.IsFlatList;
            }

            public event EventHandler CanExecuteChanged {
                add {
                    CommandManager.RequerySuggested += value;
                }
                remove {
                    CommandManager.RequerySuggested -= value;
                }
            }

            public void Execute(object parameter) {
                // Does nothing while Items is null, for instance during a load or an expansion.
                if (_vm != null && _vm.Items != null) {
                    foreach (TreeViewItemViewModel item in _vm.Items) {
                        item.CollapseAll();
                    }
                }
            }
        }

        /// <summary>
        /// Makes expand tree view operation.
        /// </summary>
        protected async void ExpandAllPlaces() {
            if (Items == null) {
                return;
            }
            _cancellationToken?.Cancel();
            _cancellationToken = new CancellationTokenSource();
            var ct = _cancellationToken.Token;
            ProgressLoaded = true;
            // The roots are captured so they can be restored after Items is cleared.
            var actualItems = Items;
            var weakEventManCleanupState = WeakEventManagerHelper.IsCleanupDisable;
            WeakEventManagerHelper.DisableCleanup(true);
            try {
                Items = null; // workaround
                try {
                    foreach (var item in actualItems) {
                        await item.ExpandAllAsync(ct);
                        // A cancelled expansion returns at once. Both finally blocks still restore
                        // Items, the cleanup state and ProgressLoaded, but the selection is not
                        // looked up again.
                        if (ct.IsCancellationRequested) {
                            return;
                        }
                    }
                }
                finally {
                    Items = actualItems; // workaround
                }
                if (SelectedItem != null) {
                    SelectItem(BuildPath(SelectedItem));
                }
            }
            finally {
                WeakEventManagerHelper.DisableCleanup(weakEventManCleanupState);
                ProgressLoaded = false;
            }
        }

        /// <summary>
        /// Reloads at once when the WorkItem is active; otherwise records the need so the next
        /// Activated event reloads, which keeps a hidden view from loading on every data change.
        /// </summary>
        private void InitializeRequired() {
            if (_isActive) {
                Initialize();
            }
            else {
                _isNeedInitialize = true;
            }
        }

        #region Actions
        /// <summary>
        /// Gets the command to resolve all places.
        /// </summary>
        public ICommand ResolveAllPlaces {
            // The getters for the WorkItem-bound commands return null until the WorkItem setter
            // has run.
            get { return _resolveAllCommand; }
        }
        /// <summary>
        /// Gets the command to resolve a place.
        /// </summary>
        public ICommand ResolvePlace {
            get { return _resolveCommand; }
        }
        /// <summary>
        /// Gets the command to delete a place.
        /// </summary>
        public ICommand DeletePlace {
            // Returns the wrapper rather than _deleteCommand, so deletes through the view update
            // Count.
            get { return _deleteCommandWithCountNotification; }
        }
        /// <summary>
        /// Gets the command to change a place name.
        /// </summary>
        public ICommand ChangePlaceName {
            get { return _changeCommand; }
        }
        /// <summary>
        /// Gets the command to ignore a place warning.
        /// </summary>
        public ICommand IgnorePlaceWarning {
            get { return _ignoreCommand; }
        }
        /// <summary>
        /// Gets the command to reset the place name.
        /// </summary>
        public ICommand ResetPlace {
            get { return _resetCommand; }
        }
        /// <summary>
        /// Gets the command to replace the place with another place.
        /// </summary>
        public ICommand ReplacePlace {
            get { return _replaceCommand; }
        }
        /// <summary>
        /// Gets the command to move the place name to another description place.
        /// </summary>
        public ICommand MoveToDescription {
            get { return _moveToDescriptionCommand; }
        }
        /// <summary>
        /// Gets the command to search the previous place.
        /// </summary>
        public ICommand SearchPrev {
            get { return _searchPrevCommand; }
        }
        /// <summary>
        /// Gets the command to search the next place.
        /// </summary>
        public ICommand SearchNext {
            get { return _searchNextCommand; }
        }
        /// <summary>
        /// Gets the command to edit the person.  Available only if List By Person. 
        /// </summary>
        public ICommand EditPerson {
            get { return _editPersonCommand; }
        }
        /// <summary>
        /// Gets the command to Expand all items.
        /// </summary>
        public ICommand ExpandAll {
            get { return _expandAllCommand; }
        }
        /// <summary>
        /// Gets the command to Collapse all items.
        /// </summary>
        public ICommand CollapseAll {
            get { return _collapseAllCommand; }
        }
        #endregion

        #region Search
        /// <summary>
        /// Gets or sets search string.
        /// </summary>
        public string SearchText {
            get { return _searchText; }
            // Only a real change drops the search cursor; setting the same text keeps the
            // position, so repeated searches continue from the current match.
            set {
                if (value == _searchText) {
                    return;
                }
                _searchText = value;
                _matchingEnumerator = null;
            }
        }

        /// <summary>
        /// True only while PerformSearch runs, so selection changes made during a search do not
        /// drop the cursor in OnPlaceSelected or OnPersonSelected.
        /// </summary>
        private bool _searching;
        /// <summary>
        /// Direction the current cursor was built for, set by VerifyMatchingEnumerator.
        /// </summary>
        private SearchDirection _searchDir;

        /// <summary>
        /// A cursor built backward enumerates the tree in reverse, so going forward on it means
        /// MovePrevious. Forward on a forward cursor uses MoveNext, forward on a reversed one
        /// MovePrevious, backward on a reversed one MoveNext, and backward on a forward one
        /// MovePrevious. Only one of these moves runs. The cursor is rebuilt when there is none or
        /// that move finds nothing further, which wraps around: with matches A and B, searching
        /// forward from B fails to move and restarts at A.
        /// </summary>
        private void PerformSearch(SearchDirection dir) {
            _searching = true;
            if (_matchingEnumerator == null || dir == SearchDirection.Forward && !_matchingEnumerator.ReverseEnumeratorDirection && !_matchingEnumerator.MoveNext() || dir == SearchDirection.Forward && _matchingEnumerator.ReverseEnumeratorDirection && !_matchingEnumerator.MovePrevious() || dir == SearchDirection.Backward && _matchingEnumerator.ReverseEnumeratorDirection && !_matchingEnumerator.MoveNext() || dir == SearchDirection.Backward && !_matchingEnumerator.ReverseEnumeratorDirection && !_matchingEnumerator.MovePrevious()) {
                VerifyMatchingEnumerator(dir);
            }

            var matchedPlaceValue = _matchingEnumerator.Current;
            if (matchedPlaceValue == null) {
                // Nothing to search
                _searching = false;
                return;
            }
            // Expands the match's direct parent, scrolls the match into view and selects it while
            // _searching is still true, so the cursor survives if the selection reaches
            // OnPlaceSelected or OnPersonSelected.
            if (matchedPlaceValue.Parent != null) {
                matchedPlaceValue.Parent.IsExpanded = true;
            }
            TreeViewitemFinder.BringTreeViewItemIntoView(TreeView, this, matchedPlaceValue);
            matchedPlaceValue.IsSelected = true;

            _searching = false;
        }

        /// <summary>
        /// Builds a fresh cursor over the current Items in the requested order, records that order
        /// in ReverseEnumeratorDirection, and deselects the current node. Matches are produced
        /// lazily, so lazy children are loaded only as far as the cursor advances.
        /// </summary>
        private void VerifyMatchingEnumerator(SearchDirection dir) {
            var matchesEnumerable = (dir == SearchDirection.Forward)
                                        ? FindMatches(_searchText, _items)
                                        : FindMatchesReverse(_searchText, _items);
            _matchingEnumerator = TwoWayEnumeratorHelper.GetTwoWayEnumerator(matchesEnumerable);
            _matchingEnumerator.ReverseEnumeratorDirection = (dir != SearchDirection.Forward);

            _searchDir = dir;

            if (SelectedItem != null) {
                SelectedItem.IsSelected = false;
            }
            // With the flag just set from dir, both tests pair it with the same direction, so this
            // takes the MoveNext branch and moves to the first match in the chosen order.
            if (_matchingEnumerator.ReverseEnumeratorDirection && dir == SearchDirection.Backward ||
                !_matchingEnumerator.ReverseEnumeratorDirection && dir == SearchDirection.Forward) {
                _matchingEnumerator.MoveNext();
            }
            else {
                _matchingEnumerator.MovePrevious();
            }
        }

        /// <summary>
        /// Case-insensitive substring test under the invariant culture. An empty search text or an
        /// empty name never matches, so an empty search finds nothing.
        /// </summary>
        private bool ContainsText(string text, string toSearch) {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(toSearch)) {
                return false;
            }
            return toSearch.IndexOf(text, StringComparison.InvariantCultureIgnoreCase) > -1;
        }

        /// <summary>
        /// Pre-order walk: each node is tested before its children. A node still holding a
        /// placeholder child loads its real children first, so unexpanded branches are searched
        /// too. Every item must be a PlaceViewModelBase. For a tree A with children B and C, the
        /// order is A, B, C.
        /// </summary>
        private IEnumerable<TreeViewItemViewModel> FindMatches(string searchText, IList<TreeViewItemViewModel> items) {
            if (items == null) yield break;
            for (int i = 0; i < items.Count; i++) {
                PlaceViewModelBase item = (PlaceViewModelBase)items[i];
                if (ContainsText(searchText, item?.Name)) {
                    yield return item;
                }
                if (item?.HasDummyChild ?? false) {
                    item.LoadChildren();
                }
                foreach (var result in FindMatches(searchText, item?.Children)) {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// Exact reverse of FindMatches: siblings are visited last to first and children before
        /// their parent. For A with children B and C the order is C, B, A, so stepping backward
        /// retraces the forward order.
        /// </summary>
        private IEnumerable<TreeViewItemViewModel> FindMatchesReverse(string searchText, IList<TreeViewItemViewModel> items) {
            if (items == null) yield break;
            for (int i = items.Count - 1; i >= 0; i--) {
                PlaceViewModelBase item = (PlaceViewModelBase)items[i];
                if (item?.HasDummyChild ?? false) {
                    item.LoadChildren();
                }
                foreach (var result in FindMatchesReverse(searchText, item?.Children)) {
                    yield return result;
                }
                if (ContainsText(searchText, item?.Name)) {
                    yield return item;
                }
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Processes PlaceSelected event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Argument data.</param>
        [EventSubscription("PlaceSelected", ThreadOption = ThreadOption.UserInterface)]
        public void HandlePlaceSelected(object sender, EventArgs<IPlace> e) {
            // Ignores its own publications, since this view model both publishes and subscribes to
            // PlaceSelected. A place from another sender is selected through its place chain,
            // which happens only in Places mode; a null place selects nothing.
            if (sender == this)
                return;
            var path = BuildPath(e.Data);
            SelectItem(path);
        }

        /// <summary>
        /// Processes PlaceAdded event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Argument data.</param>
        [EventSubscription("PlaceAdded", ThreadOption = ThreadOption.UserInterface)]
        public void HandlePlaceAdded(object sender, EventArgs<IPlace> e) {
            // A new place may change the tree, so the list is reloaded now or on the next
            // activation.
            InitializeRequired();
        }

        /// <summary>
        /// Processes PersonFactAdded event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Argument data.</param>
        [EventSubscription("PersonFactAdded", ThreadOption = ThreadOption.UserInterface)]
        public void HandlePersonFactAdded(object sender, EventArgs<IFact> e) {
            // Fact changes reload the same way: at once while active, otherwise on the next
            // activation.
            InitializeRequired();
        }

        [EventSubscription("GlobalRefresh", ThreadOption = ThreadOption.UserInterface)]
        public void HandleGlobalRefresh(object sender, EventArgs e) {
            InitializeRequired();
        }

        /// <summary>
        /// Processes PersonFactDeleted event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Argument data.</param>
        [EventSubscription("PersonFactDeleted", ThreadOption = ThreadOption.UserInterface)]
        public void HandlePersonFactDeleted(object sender, EventArgs<Tuple<FactData, IFactContainer, bool>> e) {
            InitializeRequired();
        }

        /// <summary>
        /// Processes PersonFactChanged event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Argument data.</param>
        [EventSubscription("FactChanged", ThreadOption = ThreadOption.UserInterface)]
        public void HandlePersonFactChanged(object sender, EventArgs<IFact> e) {
            InitializeRequired();
        }

        /// <summary>
        /// Processes PlaceDeleted event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Argument data.</param>
        [EventSubscription("PlaceDeleted", ThreadOption = ThreadOption.UserInterface)]
        public void HandlePlaceDeleted(object sender, EventArgs e) {
            InitializeRequired();
        }

        /// <summary>
        /// Processes ProgramSettingsChanged event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Argument data.</param>
        [EventSubscription("ProgramSettingsChanged", ThreadOption = ThreadOption.UserInterface)]
        public void HandleProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e) {
            // Reacts only when the CommonFolder or FoldersGroup bit is set in the changed-settings
            // mask. A mask of CommonFolder combined with other flags passes, while a mask without
            // either bit is ignored. The warning flag is recomputed before the reload.
            if ((e.Data & ProgramSettingsInfoChanged.SettingsChanged.CommonFolder) !=
                ProgramSettingsInfoChanged.SettingsChanged.None ||
                (e.Data & ProgramSettingsInfoChanged.SettingsChanged.FoldersGroup) !=
                ProgramSettingsInfoChanged.SettingsChanged.None) {
                ShowWarnings = Settings.Default.DisplayUnrecognizedPlaceNameWarning &&
                               Settings.Default.UsePlaceAuthority;
                InitializeRequired();
            }
        }

        /// <summary>
        /// Processes PersonAdded event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Argument data.</param>
        [EventSubscription("PersonAdded", ThreadOption = ThreadOption.UserInterface)]
        [EventSubscription("PersonNameChanged", ThreadOption = ThreadOption.UserInterface)]
        public void HandlePersonChanged(object sender, EventArgs<MyFamily.Shared.Interfaces.IPerson> e) {
            // Subscribed to both PersonAdded and PersonNameChanged; either one reloads the list.
            InitializeRequired();
        }

        /// <summary>
        /// Processes PersonDeleted event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Argument data.</param>
        [EventSubscription("PersonDeleted", ThreadOption = ThreadOption.UserInterface)]
        public void HandlePersonDeleted(object sender, EventArgs<PersonData> e) {
            InitializeRequired();
        }

        /// <summary>
        /// Processes ManyPersonsDeleted event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Argument data.</param>
        [EventSubscription("ManyPersonsDeleted", ThreadOption = ThreadOption.UserInterface)]
        public void OnManyPersonsDeleted(object sender, EventArgs<IList<MyFamily.Shared.Interfaces.PersonData>> e) {
            InitializeRequired();
        }

        /// <summary>
        /// Processes PlaceNameChanged event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Argument data.</param>
        [EventSubscription("PlaceNameChanged", ThreadOption = ThreadOption.UserInterface)]
        public void HandlePlaceNameChanged(object sender, EventArgs<IPlace> e) {
            // In People mode the people cache is discarded and reloaded. After a successful load,
            // the renamed place is looked up as a new node built from the manager by ID, and the
            // places cache is dropped so Places is rebuilt when shown. In Places mode the renamed
            // place becomes SelectedItem, which Initialize captures and reselects after its
            // reload, now or on the next activation.
            if (_listByOption == ListByOption.People) {
                _people = null;
                LoadPeopleAsync().ContinueWith(t => {
                    if (e.Data != null) {
                        var place = PlaceViewModel.CreateInstance(null, this, _placeManager.Get(e.Data.ID), _placeManager);
                        var path = BuildPath(place);
                        SelectItem(path);
                    }
                }, _cancellationToken.Token, TaskContinuationOptions.OnlyOnRanToCompletion,
                    TaskScheduler.FromCurrentSynchronizationContext());
                _places = null;
            }
            else {
                // A null argument or place still reloads, keeping the current selection.
                if (e?.Data != null) {
                    SelectedItem = PlaceViewModel.CreateInstance(null, this, _placeManager.Get(e.Data.ID), _placeManager);
                }
                InitializeRequired();
            }
        }
        #endregion

        /// <summary>
        /// Once the object builder has set the view model up, the first root is selected if there
        /// is one; Items starts as the empty collection made in the constructor.
        /// </summary>
        void IBuilderAware.OnBuiltUp(string id) {
            if (Items.Count > 0) {
                Items.First().IsSelected = true;
            }
        }

        /// <summary>
        /// Disposes the PlaceCommand and PersonCommand instances created in the WorkItem setter.
        /// </summary>
        void IBuilderAware.OnTearingDown() {
            _resolveAllCommand.Dispose();
            _resolveCommand.Dispose();
            _deleteCommand.Dispose();
            _changeCommand.Dispose();
            _ignoreCommand.Dispose();
            _replaceCommand.Dispose();
            _resetCommand.Dispose();
            _moveToDescriptionCommand.Dispose();
            _editPersonCommand.Dispose();
        }

        /// <summary>
        /// Gets or sets place entity representation.
        /// </summary>
        [EventPublication("PlaceSelected", PublicationScope.Global)]
        public event EventHandler<EventArgs<IPlace>> PlaceSelected;

        /// <summary>
        /// Gets or sets person entity representation.
        /// </summary>
        [EventPublication("PlaceFilterPersonSelected", PublicationScope.Global)]
        public event EventHandler<EventArgs<IPerson>> PersonSelected;
    }
}
