using MyFamily.Shared.Interfaces;

namespace FTM.UI.Places
{
	/// <summary>
	/// Represents the view model in the MVVM pattern for a ghost place.
	/// </summary>
	public class GhostPlaceViewModel : PlaceViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GhostPlaceViewModel"/> class.
        /// </summary>
        /// <param name="parent">The parent view model.</param>
        /// <param name="mainViewModel">The main view model.</param>
        /// <param name="place">The underlying place object.</param>
        /// <param name="placeManager">The underlying place manager.</param>
        public GhostPlaceViewModel(PlaceViewModelBase parent, PlacesViewModel mainViewModel, IPlace place, MyFamily.Shared.PlaceManager placeManager)
			: base(parent, mainViewModel, place, placeManager)
		{ }

		/// <summary>
		/// Gets the image name for the place.
		/// </summary>
		public override string Image
		{
			get
			{
				// Unlike the other kinds, a place not in the file keeps a distinct icon even with
				// warnings hidden, so that state is never masked.
				if (!_mainViewModel.ShowWarnings)
					return "Images/place_notinfile.png";
				return "Images/place_resolved_notinfile.png";
			}
		}
	}
}
