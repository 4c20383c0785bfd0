using MyFamily.Shared;
using MyFamily.Shared.Exceptions;
using MyFamily.Shared.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace FTM.UI.Places
{
    /// <summary>
    /// Represents the view model in the MVVM pattern for a Place.
    /// </summary>
    public class PlaceViewModel : PlaceViewModelBase
	{
		private IPlace _place;
		private PlaceManager _placeManager;
		private string _name;
		private string _fullName;
		private string _nameFormat = "SP";
		private string _currentNameFormat;

		/// <summary>
		/// Initializes a new instance of the <see cref="PlaceViewModel"/> class.
		/// </summary>
		/// <param name="parent">The parent view model.</param>
		/// <param name="mainViewModel">The main view model.</param>
		/// <param name="place">The underlying place object.</param>
		/// <param name="placeManager">The underlying place manager.</param>
		public PlaceViewModel(PlaceViewModelBase parent, PlacesViewModel mainViewModel, IPlace place, PlaceManager placeManager)
			: base(parent, mainViewModel)
		{
			_place = place;
			_placeManager = placeManager;

			// As for persons: the dummy child is removed when the place has no children, so leaves
			// show no expander.
			if (!InnerHasChildren)
				Children.Remove(DummyChild);			// initially assume this place has no children

			// A flat list shows each place on its own, so the "G" format is used there instead of
			// "SP".
			if (mainViewModel.IsFlatList)
				_nameFormat = "G";
		}

		private bool InnerHasChildren
		{
			// Without a place manager, or in a flat list, a place never has children.
			get { return _placeManager != null && !_mainViewModel.IsFlatList && _placeManager.HasChildren(Place); }
		}

		internal override bool HasChildren
		{
			get { return InnerHasChildren; }
		}

		/// <summary>
		/// Gets the underlying place object.
		/// </summary>
		public IPlace Place
		{
			get { return _place; }
		}

		/// <summary>
		/// Gets the name of the view model.
		/// </summary>
		public override string Name
		{
			get
			{
				// Cached like the person name and rebuilt only when NameFormat changes.
				if (_name == null || _currentNameFormat != NameFormat)
				{
					_currentNameFormat = NameFormat;
					_name = Place?.Name?.ToString(NameFormat);
				}
				return _name;
			}
		}

		/// <summary>
		/// Gets the full name, without any formatting.
		/// </summary>
		public string FullName
		{
			// Cached on first read; it reads Place.Name without a null check.
			get { return _fullName ?? (_fullName = Place.Name.ToString()); }
		}

		/// <summary>
		/// Gets or sets the name format string.
		/// </summary>
		public override string NameFormat
		{
			get { return _nameFormat; }
			set { _nameFormat = value; }
		}

		/// <summary>
		/// Gets the image name.
		/// </summary>
		public virtual string Image
		{
			get { return "Images/place_infile.png"; }
		}

		/// <summary>
		/// Creates a new instance of a view model based on the state of a place object.
		/// </summary>
		/// <param name="parent">The parent view model.</param>
		/// <param name="mainViewModel">The main view model.</param>
		/// <param name="place">The underlying place object.</param>
		/// <param name="placeManager">The underlying place manager.</param>
		/// <returns>The new view model instance.</returns>
		internal static PlaceViewModel CreateInstance(PlaceViewModelBase parent, PlacesViewModel mainViewModel, IPlace place, PlaceManager placeManager)
		{
			// The state is chosen in a fixed order: not in the file first, then no code
			// (unresolved), then a code below -1 (partly resolved), and any other code (resolved).
			PlaceID placeId = place.ID;
			if (!placeId.IsValid)	// i.e. not in file
                return new GhostPlaceViewModel(parent, mainViewModel, place, placeManager);

			int? code = place.Code;
			if (!code.HasValue)
                return new UnresolvedPlaceViewModel(parent, mainViewModel, place, placeManager);

			if (code < -1)
                return new PartiallyResolvedPlaceViewModel(parent, mainViewModel, place, placeManager);

			return new ResolvedPlaceViewModel(parent, mainViewModel, place, placeManager);
		}

		/// <summary>
		/// Loads the children for the node represented by this view model.
		/// </summary>
		/// <exception cref="FtmException"></exception>
		protected override void InnerLoadChildren()
		{
			if (_placeManager != null)
			{
				var places = new System.Collections.Generic.List<IPlace>(_placeManager.GetChildren(_place));
				// Sorted by the children's display name, as the async load sorts them.
				places.Sort((x, y) => string.Compare(x.Name.ToString("SP"), y.Name.ToString("SP")));

				foreach (var place in places)
				{
					var child = CreateInstance(this, _mainViewModel, place, _placeManager);
					Children.Add(child);
				}
			}
		}

		/// <summary>
		/// Loads the children for the node represented by this view model asynchronously.
		/// </summary>
		/// <param name="ct">The cancellation token.</param>
		/// <returns>A hot task representing the asynchronous operation related to the children.</returns>
		protected override Task<System.Collections.Generic.IEnumerable<PlaceViewModel>> InnerLoadChildrenAsync(CancellationToken ct)
		{
			return Task.Run<System.Collections.Generic.IEnumerable<PlaceViewModel>>(() =>
			{
				var children = new System.Collections.Generic.List<PlaceViewModel>();
				foreach (var place in _placeManager.GetChildren(Place))
				{
					// Checked before each child, so a cancelled load returns null and builds no
					// more view models.
					if (ct.IsCancellationRequested)
						return null;

					var child = CreateInstance(this, _mainViewModel, place, _placeManager);
					children.Add(child);
				}
				children.Sort((x, y) => string.Compare(x.Name ?? string.Empty, y.Name ?? string.Empty));
				return children;
			}, ct);
		}

		/// <summary>
		/// Called when a property has changed.
		/// </summary>
		/// <param name="propertyName">The name of the property that changed.</param>
		protected override void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = null)
		{
			base.RaisePropertyChanged(propertyName);
			if (propertyName == "IsSelected" && IsSelected)
				_mainViewModel.OnPlaceSelected(this);
		}

		/// <summary>
		/// Checks whether the current object is equal to another object.
		/// </summary>
		/// <param name="obj">The object to compare to this instance.</param>
		/// <returns><see langword="true"/> if the current object is equal to another object; otherwise, <see langword="false"/>.</returns>
		public override bool Equals(object obj)
		{
			if (obj is PlaceViewModel placeViewModel)
				return Place.ID == placeViewModel.Place.ID && Place.Code == placeViewModel.Place.Code;
			return base.Equals(obj);
		}

		/// <summary>
		/// Serves as the default hash function.
		/// </summary>
		/// <returns>A hash code for the current object.</returns>
		public override int GetHashCode()
		{
			return (int)Place.ID ^ (Place.Code.HasValue ? Place.Code.Value : 0);
		}

		#region Commands

		/// <summary>
		/// Gets the command to resolve all places.
		/// </summary>
		public ICommand ResolveAllPlaces => _mainViewModel.ResolveAllPlaces;

		/// <summary>
		/// Gets the command to resolve the place.
		/// </summary>
		public ICommand ResolvePlace => _mainViewModel.ResolvePlace;

		/// <summary>
		/// Gets the command to delete the place.
		/// </summary>
		public ICommand DeletePlace => _mainViewModel.DeletePlace;

		/// <summary>
		/// Gets the command to change the name of the place.
		/// </summary>
		public ICommand ChangePlaceName => _mainViewModel.ChangePlaceName;

		/// <summary>
		/// Gets the command to ignore a warning for the place.
		/// </summary>
		public ICommand IgnorePlaceWarning => _mainViewModel.IgnorePlaceWarning;

		/// <summary>
		/// Gets the command to replace the place.
		/// </summary>
		public ICommand ReplacePlace => _mainViewModel.ReplacePlace;

		/// <summary>
		/// Gets the command to move the place to the description.
		/// </summary>
		public ICommand MoveToDescription => _mainViewModel.MoveToDescription;

		#endregion
	}
}
