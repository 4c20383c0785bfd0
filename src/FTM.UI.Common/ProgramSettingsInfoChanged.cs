using System;

namespace FTM.UI.Common
{
	/// <summary>
	/// Describes a change of the program settings.
	/// </summary>
	public static class ProgramSettingsInfoChanged
	{
		/// <summary>
		/// The groups of settings that changed.
		/// </summary>
		[Flags]
		public enum SettingsChanged
		{
			/// <summary>No group.</summary>
			None = 0,
			/// <summary>The common folder.</summary>
			CommonFolder = 1,
			/// <summary>The group of folders.</summary>
			FoldersGroup = 2
		}
	}
}
