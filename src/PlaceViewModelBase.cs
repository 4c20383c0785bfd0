using MyFamily.Shared.Exceptions;
using System;
using System.Windows;

namespace FTM.UI.Places
{
	/// <summary>
	/// Represents the abstract base class for all view models for a place (or place-like) object.
	/// </summary>
	public abstract class PlaceViewModelBase : TreeViewItemViewModel
	{
		/// <summary>
		/// Gets the main view model.
		/// </summary>
		protected PlacesViewModel _mainViewModel;
		/// <summary>
		/// The base default is "G"; PlaceViewModel and PersonPlaceViewModel use their own defaults.
		/// </summary>
		private string _nameFormat = "G";

		/// <summary>
		/// Initializes a new instance of the <see cref="PlaceViewModelBase"/> class.
		/// </summary>
		/// <param name="parent">The parent view model.</param>
		/// <param name="mainViewModel">The main view model.</param>
		protected PlaceViewModelBase(PlaceViewModelBase parent, PlacesViewModel mainViewModel)
			: base(parent, !mainViewModel.IsFlatList)
		{ _mainViewModel = mainViewModel; }

		internal override void LoadChildren()
		{
			// Children are never loaded in a flat list, which also keeps GetIndex from filling
			// children there.
			if (!_mainViewModel.IsFlatList)
				base.LoadChildren();
		}

		public abstract string Name
		{
			get;
		}

		/// <summary>
		/// Gets or sets the name format string.
		/// </summary>
		public virtual string NameFormat
		{
			get { return _nameFormat; }
			set { _nameFormat = value; }
		}
	}

	/// <summary>
	/// Provides extension methods for the <see cref="String"/> class.
	/// </summary>
	public static class StringExtensions
	{
		private const string ELLIPSIS = "...";
		/// <summary>
		/// Tool tips are capped at 1023 characters; longer text is cut to 1020 and "..." is added,
		/// giving exactly 1023.
		/// </summary>
		private const int MAXLEN = 1024 - 1;

		/// <summary>
		/// Converts text suitable for a tool tip.
		/// </summary>
		/// <param name="text">The tool tip text.</param>
		/// <returns>The tool tip text ready for inclusion in a UI object.</returns>
		public static string ToToolTip(this string text)
		{
			// Throws on null text; BuildToolTip always passes at least an empty string.
			if (text.Length > MAXLEN)
				text = text.Substring(0, MAXLEN - ELLIPSIS.Length) + ELLIPSIS;
			return text;
		}
	}
}
