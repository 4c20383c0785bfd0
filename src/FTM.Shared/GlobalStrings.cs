using System.Resources;

namespace FTM.Shared
{
	/// <summary>
	/// The program's strings, from GlobalStrings.resx.
	/// </summary>
	public static class GlobalStrings
	{
		private static readonly ResourceManager _resourceManager = new ResourceManager("FTM.Shared.GlobalStrings", typeof(GlobalStrings).Assembly);

		/// <summary>
		/// Gets the tool tip of a person in the people list: {0} the name, {1} empty, {2} the birth, {3} the marriage, {4} the death.
		/// </summary>
		public static string PersonListToolTip
		{
			get { return _resourceManager.GetString("PersonListToolTip"); }
		}
	}
}
