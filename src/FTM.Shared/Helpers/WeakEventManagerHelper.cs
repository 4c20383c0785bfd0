using System.Reflection;
using System.Windows;

namespace FTM.Shared.Helpers
{
	/// <summary>
	/// Switches the cleanup of WPF's weak events.
	/// </summary>
	public static class WeakEventManagerHelper
	{
		private static bool _isDisabled;

		/// <summary>
		/// Gets whether the cleanup was disabled before the last switch, so that a caller can switch it back.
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
			IsCleanupDisable = _isDisabled;
			_isDisabled = disable;
		}
	}
}
