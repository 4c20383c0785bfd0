using MyFamily.Shared.Interfaces;

namespace FTM.UI.Places
{
	/// <summary>
	/// Represents the view model in the MVVM pattern for a resolved place.
	/// </summary>
	public class ResolvedPlaceViewModel : PlaceViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResolvedPlaceViewModel"/> class.
        /// </summary>
        /// <param name="parent">The parent view model.</param>
        /// <param name="mainViewModel">The main view model.</param>
        /// <param name="place">The underlying place object.</param>
        /// <param name="placeManager">The underlying place manager.</param>
        public ResolvedPlaceViewModel(PlaceViewModelBase parent, PlacesViewModel mainViewModel, IPlace place, MyFamily.Shared.PlaceManager placeManager)
            : base(parent, mainViewModel, place, placeManager)
        { }

        /// <summary>
        /// Gets the image name for the place.
        /// </summary>
        public override string Image
        {
            get
            {
                // Same rule as the unresolved icon: when warnings are off, resolved and unresolved
                // places look alike and use the base in-file image.
                if (!_mainViewModel.ShowWarnings)
                    return base.Image;
                return "Images/place_resolved.png";
            }
        }
	}
}
