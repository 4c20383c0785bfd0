using FTM.Shared;
using MyFamily.Shared;
using MyFamily.Shared.Exceptions;
using MyFamily.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using SysColor = System.Windows.Media.Color;

namespace FTM.UI.Places
{
    /// <summary>
    /// Represents the view model in the MVVM pattern for a person with an associated place.
    /// </summary>
    public class PersonPlaceViewModel : PlaceViewModelBase
	{
		private PersonManager _personManager;
		private PlaceManager _placeManager;
		private int _personId;
		private IList<SysColor> _colors;
        private Func<int, IList<Color>> _getPersonColors;
		private string _nameFormat = "R";
		private string _name;
		private string _currentNameFormat;

		/// <summary>
		/// Initializes a new instance of the <see cref="PersonPlaceViewModel"/> class.
		/// </summary>
		/// <param name="parent">The parent view model.</param>
		/// <param name="mainViewModel">The main view model.</param>
		/// <param name="personId">The ID of the person object.</param>
		/// <param name="personManager">The underlying person manager.</param>
		/// <param name="placeManager">The underlying place manager.</param>
        public PersonPlaceViewModel(PlaceViewModel parent, PlacesViewModel mainViewModel, int personId, PersonManager personManager, PlaceManager placeManager,
            Func<int, IList<Color>> getPersonColors)
			: base(parent, mainViewModel)
		{
			_personManager = personManager;
			_placeManager = placeManager;
			_personId = personId;
            _getPersonColors = getPersonColors;

			// The base adds a dummy child so the expander shows; it is dropped here when the
			// person has no linked places, so no empty expander appears.
			if (!InnerHasChildren)
				Children.Remove(DummyChild);			// initially assume this person has no children
		}

		internal override bool HasChildren
		{
			get { return InnerHasChildren; }
		}

		private bool InnerHasChildren
		{
			get
			{
				// A flat list never shows children, so no place lookup is made for it.
				if (_mainViewModel.IsFlatList)
					return false;

				// Where the person exposes HasPlaces that answer is used; otherwise the place
				// manager is asked by ID.
				if (Person is IPerson2)
					return ((IPerson2)Person).HasPlaces;
				return _placeManager.PersonHasAssociatedPlaces(Person.ID);
			}
		}

		/// <summary>
		/// Gets the underlying person object.
		/// </summary>
		public IPerson Person
		{
			// Looked up on every access, so a missing manager or person gives null; Name then
			// gives null and ToolTip gives an empty string.
			get { return _personManager?.Get(_personId); }
		}

		/// <summary>
		/// Gets the ID of the person object.
		/// </summary>
		public int ID
		{
			get { return _personId; }
		}

		/// <summary>
		/// Gets the command to edit the person.
		/// </summary>
		public ICommand EditPerson => _mainViewModel.EditPerson;

		/// <summary>
		/// Gets the name of the view model.
		/// </summary>
		public override string Name
		{
			get
			{
				// The name is cached and rebuilt only when NameFormat has changed since it was
				// built, so setting a new format takes effect on the next read.
				if (_name == null || _currentNameFormat != NameFormat)
				{
					_currentNameFormat = NameFormat;
					_name = Person?.ToString(_currentNameFormat);
				}
				return _name;
			}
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
		/// Gets the tool tip for the view model.
		/// </summary>
		public string ToolTip
		{
			get { return BuildToolTip(Person); }
		}

		/// <summary>
		/// Gets the colors for the person.
		/// </summary>
		public IList<SysColor> ColorGroups
		{
			get
			{
				// The list is built once and then reused. When no colours are found it stays null,
				// so the callback is asked again on every read.
				if (_colors != null)
					return _colors;

                var colors = _getPersonColors?.Invoke(_personId);
				if (colors != null && colors.Count > 0)
				{
					_colors = new List<SysColor>(colors.Count);
					foreach (Color c in colors)
					{
						// Copies each System.Drawing colour into a WPF colour channel by channel,
						// alpha included, because WPF brushes cannot use the System.Drawing type.
						_colors.Add(new SysColor
						{
							R = c.R,
							G = c.G,
							B = c.B,
							A = c.A
						});
					}
				}
				return _colors;
			}
		}
		/// <summary>
		/// Builds the tool tip for the person.
		/// </summary>
		/// <param name="person">The underlying person object.</param>
		/// <returns>The tool tip for the person.</returns>
		private string BuildToolTip(IPerson person)
		{
			string toolTip = string.Empty;
			if (person != null)
			{
				// Trimming spaces and commas removes the separators left over when a fact has no
				// date or no place, for example ", London" becomes "London".
				char[] charsToTrim = { ' ', ',' };
				string format = "{0:d, p}";

				string fullname = person.Name.ToString() + "\n";
				string birth = string.Format(format, person.Birth).Trim(charsToTrim) + "\n";
				string marriage = string.Format(format, person.Marriage).Trim(charsToTrim) + "\n";
				if (person.Spouse != null)
					marriage += string.Format("     ({0})\n", person.Spouse.Name.ToString());
				string death = string.Format(format, person.Death).Trim(charsToTrim);

				// The second format argument is passed as an empty string.
				toolTip = string.Format(GlobalStrings.PersonListToolTip, fullname, string.Empty, birth, marriage, death);
			}
			return toolTip.ToToolTip();
		}

		/// <summary>
		/// Loads the children for the node represented by this view model.
		/// </summary>
		/// <exception cref="FtmException"></exception>
		protected override void InnerLoadChildren()
		{
			// Places come from the person's own facts and from the facts of each relationship, so
			// places of marriages are listed too.
			var facts = new List<IFact>(Person.Facts.GetAll());
			foreach (IRelationship relationship in Person.GetRelationships(false))
				facts.AddRange(relationship.Facts.GetAll());
			// Facts without a place are dropped and a place used by several facts appears once.
			List<IPlace> places = new List<IPlace>(facts.Select(f => f.Place).Distinct().Where(p => p != null));
			places.Sort((x, y) => string.Compare(x.Name?.ToString() ?? string.Empty, y.Name?.ToString() ?? string.Empty));
			foreach (var place in places)
			{
                // Children get no place manager, so they never show children of their own, and
                // they use the "G" name format.
                var child = PlaceViewModel.CreateInstance(this, _mainViewModel, place, null);
                child.NameFormat = "G";
                Children.Add(child);
			}
		}

		/// <summary>
		/// Loads the children for the node represented by this view model asynchronously.
		/// </summary>
		/// <param name="ct">The cancellation token.</param>
		/// <returns>A hot task representing the asynchronous operation related to the children.</returns>
		protected override Task<IEnumerable<PlaceViewModel>> InnerLoadChildrenAsync(CancellationToken ct)
		{
			return Task.Run<IEnumerable<PlaceViewModel>>(() =>
			{
				List<PlaceViewModel> children = new List<PlaceViewModel>();
				foreach (var placeId in _placeManager.GetPlacesAssociatedWithPerson(Person.ID))
				{
					var childPlace = PlaceViewModel.CreateInstance(this, _mainViewModel, _placeManager.Get((PlaceID)placeId), null);
					// On cancellation the task returns null rather than a partial list.
					if (ct.IsCancellationRequested)
						return null;
					childPlace.NameFormat = "G";
					children.Add(childPlace);
				}
				// Sorted by display name after creation; a null name sorts as an empty string.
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
			// Only a change to selected, not to deselected, tells the main view model.
			if (propertyName == "IsSelected" && IsSelected)
				_mainViewModel.OnPersonSelected(this);
		}

		/// <summary>
		/// Checks whether the current object is equal to another object.
		/// </summary>
		/// <param name="obj">The object to compare to this instance.</param>
		/// <returns><see langword="true"/> if the current object is equal to another object; otherwise, <see langword="false"/>.</returns>
		public override bool Equals(object obj)
		{
			// Two person nodes are equal when they share a person ID, whatever their parent; the
			// hash code is the ID so it agrees with this.
			if (obj is PersonPlaceViewModel personViewModel)
				return ID == personViewModel.ID;
			return base.Equals(obj);
		}

		/// <summary>
		/// Serves as the default hash function.
		/// </summary>
		/// <returns>A hash code for the current object.</returns>
		public override int GetHashCode()
		{
			return ID;
		}
	}
}
