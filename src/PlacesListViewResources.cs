using System.Drawing;
using System.Resources;

namespace FTM.UI.Places
{
	/// <summary>
	/// The resources of the places list view, from PlacesListViewResources.resx.
	/// </summary>
	public static class PlacesListViewResources
	{
		private static readonly ResourceManager _resourceManager = new ResourceManager("FTM.UI.Places.PlacesListViewResources", typeof(PlacesListViewResources).Assembly);

		/// <summary>
		/// Gets the label of the places list.
		/// </summary>
		public static string PlacesLabel
		{
			get { return _resourceManager.GetString("PlacesLabel"); }
		}

		/// <summary>
		/// Gets the label of the people list.
		/// </summary>
		public static string PeopleLabel
		{
			get { return _resourceManager.GetString("PeopleLabel"); }
		}

		/// <summary>
		/// Gets the image shown while a list loads.
		/// </summary>
		public static Bitmap timer
		{
			get { return (Bitmap)_resourceManager.GetObject("timer"); }
		}
	}
}
