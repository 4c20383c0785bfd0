using System;

namespace MyFamily.Shared.Exceptions
{
	/// <summary>
	/// An error of the family-tree file.
	/// </summary>
	public class FtmException : Exception
	{
	}
}
