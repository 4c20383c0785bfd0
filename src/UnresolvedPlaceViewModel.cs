using MyFamily.Shared.Interfaces;

namespace FTM.UI.Places
{
    /// <summary>
    /// Represents the view model in the MVVM pattern for an unresolved place.
    /// </summary>
    public class UnresolvedPlaceViewModel : PlaceViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnresolvedPlaceViewModel"/> class.
        /// </summary>
        /// <param name="parent">The parent view model.</param>
        /// <param name="mainViewModel">The main view model.</param>
        /// <param name="place">The underlying place object.</param>
        /// <param name="placeManager">The underlying place manager.</param>
        public UnresolvedPlaceViewModel(PlaceViewModelBase parent, PlacesViewModel mainViewModel, IPlace place, MyFamily.Shared.PlaceManager placeManager)
            : base(parent, mainViewModel, place, placeManager)
        { }

        /// <summary>
        /// Gets the image name for the place.
        /// </summary>
        public override string Image
        {
            get
            {
                // With warnings hidden the status icon is suppressed and the node shows the same
                // in-file image as any place; only with warnings shown does it mark the place as
                // unresolved.
                if (!_mainViewModel.ShowWarnings)
                    return base.Image;
                return "Images/place_unresolved.png";
            }
        }
    }
}
