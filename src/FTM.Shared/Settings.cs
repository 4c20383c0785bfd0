using System.Configuration;

namespace FTM.Shared
{
	/// <summary>
	/// The user's settings for places.
	/// </summary>
	public sealed class Settings : ApplicationSettingsBase
	{
		/// <summary>
		/// Gets the settings of the running program.
		/// </summary>
		public static Settings Default { get; } = (Settings)Synchronized(new Settings());

		/// <summary>
		/// Gets or sets whether places are listed as a hierarchy rather than a flat list.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool UsePlaceHierarchy
		{
			get { return (bool)this["UsePlaceHierarchy"]; }
			set { this["UsePlaceHierarchy"] = value; }
		}

		/// <summary>
		/// Gets whether a warning is shown for a place name that is not recognized.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool DisplayUnrecognizedPlaceNameWarning
		{
			get { return (bool)this["DisplayUnrecognizedPlaceNameWarning"]; }
		}

		/// <summary>
		/// Gets whether place names are checked against the place authority.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool UsePlaceAuthority
		{
			get { return (bool)this["UsePlaceAuthority"]; }
		}
	}
}
