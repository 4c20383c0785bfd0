// A stand-in for the object builder's attribute: it marks a property; no object builder reads it here.
using System;

namespace Microsoft.Practices.ObjectBuilder
{
	/// <summary>
	/// Marks a property that the builder fills.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
	public sealed class DependencyAttribute : Attribute
	{
	}
}
