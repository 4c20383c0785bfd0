using System.Configuration;

namespace FTM.UI.Common.Properties
{
	/// <summary>
	/// The user's settings for the common views.
	/// </summary>
	public sealed class Settings : ApplicationSettingsBase
	{
		/// <summary>
		/// Gets the settings of the running program.
		/// </summary>
		public static Settings Default { get; } = (Settings)Synchronized(new Settings());

		/// <summary>
		/// Gets whether the people index shows the colour groups of each person.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool PeopleIndexColorCoding
		{
			get { return (bool)this["PeopleIndexColorCoding"]; }
		}
	}
}
