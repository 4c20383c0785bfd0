using MyFamily.Shared.Interfaces;
using System.Windows.Input;

namespace FTM.UI.Places
{
	/// <summary>
	/// Represents the view model in the MVVM pattern for a partially resolved place.
	/// </summary>
	public class PartiallyResolvedPlaceViewModel : PlaceViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PartiallyResolvedPlaceViewModel"/> class.
        /// </summary>
        /// <param name="parent">The parent view model.</param>
        /// <param name="mainViewModel">The main view model.</param>
        /// <param name="place">The underlying place object.</param>
        /// <param name="placeManager">The underlying place manager.</param>
        public PartiallyResolvedPlaceViewModel(PlaceViewModelBase parent, PlacesViewModel mainViewModel, IPlace place, MyFamily.Shared.PlaceManager placeManager)
			: base(parent, mainViewModel, place, placeManager)
        { }

        /// <summary>
        /// Gets the command to reset the place.
        /// </summary>
        public ICommand ResetPlace => _mainViewModel.ResetPlace;
	}
}
