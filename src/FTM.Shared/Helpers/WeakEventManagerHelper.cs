using System.Reflection;
using System.Windows;

namespace FTM.Shared.Helpers
{
	/// <summary>
	/// Switches the cleanup of WPF's weak events.
	/// </summary>
	public static class WeakEventManagerHelper
	{
		/// <summary>
		/// Gets whether the cleanup is disabled.
		/// </summary>
		public static bool IsCleanupDisable { get; private set; }

		/// <summary>
		/// Disables or enables the cleanup of WPF's weak events.
		/// </summary>
		/// <param name="disable"><see langword="true"/> to disable the cleanup; <see langword="false"/> to enable it.</param>
		public static void DisableCleanup(bool disable)
		{
			typeof(WeakEventManager).GetMethod("SetCleanupEnabled", BindingFlags.Static | BindingFlags.NonPublic)
				.Invoke(null, new object[] { !disable });
			IsCleanupDisable = disable;
		}
	}
}
